/*
 * A row of the ApplicationSetting table as sqlite-net maps it: a named setting and its text value,
 * keyed by a Guid. A nested enum lists application kinds from Reference to Error.
 */
using System;
using SQLite;

namespace Welrodex.Models.ContentDatabase;

[Table("ApplicationSetting")]
public sealed class ApplicationSetting
{
    [PrimaryKey, Column("SettingId")]
    public Guid SettingId { get; set; }

    [Column("SettingName")]
    public string SettingName { get; set; }

    [Column("SettingValue")]
    public string SettingValue { get; set; }

    public enum ApplicationType
    {
        Reference,
        Resource,
        LearningCourse,
        Tabs,
        Course,
        LearningLibrary,
        DOMC,
        Module,
        Boot,
        Unknown,
        Error
    }
}
