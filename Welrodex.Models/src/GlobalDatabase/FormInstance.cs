/*
 * Maps one filled-in form to a row of the FormInstance table, holding the form it belongs to, its
 * name, when it was created and flags for its saved, uploaded and exported state. IsExpanded is
 * marked Ignore, so it is never stored, and it is the only property that raises PropertyChanged.
 */
using System;
using System.ComponentModel;
using SQLite;

namespace Welrodex.Models.GlobalDatabase;

[Table("FormInstance")]
public sealed class FormInstance : INotifyPropertyChanged
{
    [PrimaryKey, Column("FormInstanceId")]
    public Guid FormInstanceId { get; set; } = Guid.NewGuid();

    [Column("FormId")]
    public Guid FormId { get; set; }

    [Column("FormInstanceName")]
    public string FormInstanceName { get; set; }

    [Column("DateCreated")]
    public DateTime DateCreated { get; set; }

    [Column("HasUploadedSuccessfully")]
    public bool HasUploadedSuccessfully { get; set; }

    [Column("HasBeenSaved")]
    public bool HasBeenSaved { get; set; }

    [Column("HasExported")]
    public bool HasExported { get; set; }

    [Column("HasExportError")]
    public bool HasExportError { get; set; }

    /// <summary>
    /// Whether the draft list shows this draft's details; raises PropertyChanged so the list updates.
    /// </summary>
    [Ignore]
    public bool IsExpanded
    {
        get => _isExpanded;
        set
        {
            // The event fires on every set, even when the value has not changed.
            _isExpanded = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsExpanded)));
        }
    }
    private bool _isExpanded;

    public event PropertyChangedEventHandler PropertyChanged;
}
