/*
 * Describes one document tied to a numeric MOC id, built from a pipe-separated line and exposed
 * through the inherited content-database document fields. The constructor parses the id, type,
 * file name and acronym, then derives a display name and a relative path from the type. Only
 * DocType is added as a stored column; the link ids, ordering, favourite flag and icon are
 * in-memory only, and IsFavorite raises change notices for itself and for FavoriteIcon so a bound
 * icon refreshes.
 */
using Welrodex.Models.ContentDatabase;
using Welrodex.Models.Enums.TeldeNor;
using Welrodex.Models.Generic;
using Welrodex.Models.Utilities.TeldeNor;
using SQLite;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Welrodex.Models.TeldeNor.Document
{
    public class Document : ContentDatabase.Document, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler? PropertyChanged;

        private void OnPropertyChanged([CallerMemberName] string? propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        [Column("DocType")]
        public TeldeNorDocumentType DocType { get; init; }

        /// <summary>
        /// These hide the inherited members of the same name and are ignored by SQLite-net, so each
        /// instance reports its own fresh random ids that are never saved.
        /// </summary>
        [Ignore]
        public new Guid ContentId { get; } = Guid.NewGuid();

        [Ignore]
        public new Guid LinkId { get; } = Guid.NewGuid();

        /// <summary>
        /// Set only by the string constructor and read only to build the display name below.
        /// </summary>
        [Ignore]
        private string? Acronym { get; }

        [Ignore]
        public int LinkOrder { get; set; }

        [Ignore]
        private string? FileName { get; }

        [Ignore]
        public int MocId { get; }

        private bool _isFavorite;
        [Ignore]
        public string FavoriteIcon =>
            IsFavorite ? IconSet.LinkFavoriteActiveIconImage : IconSet.LinkFavoriteInactiveIconImage;
        [Ignore]
        public bool IsFavorite
        {
            get => _isFavorite;
            set
            {
                _isFavorite = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(FavoriteIcon));
            }
        }


        #region Constructors

        public Document() { }

        public Document(string dataLine)
        {
            if (string.IsNullOrEmpty(dataLine))
                return;

            var fields = dataLine.Split('|');

            // A new random document id is assigned only when the line is non-empty; an empty line
            // returns before this.
            DocumentId = Guid.NewGuid();

            if (fields.Length > 0 && !string.IsNullOrEmpty(fields[0]))
                MocId = int.Parse(fields[0]);

            if (fields.Length > 1 && !string.IsNullOrEmpty(fields[1]))
                DocType = TeldeNorDocumentTypeUtility.Parse(fields[1]);

            if (fields.Length > 2 && !string.IsNullOrEmpty(fields[2]))
                FileName = fields[2];

            if (fields.Length > 3 && !string.IsNullOrEmpty(fields[3]))
                Acronym = fields[3];

            // Acronym and FileName must be set above before these switches run. Example: type Jst
            // with file name abc.pdf and acronym XYZ gives JST - XYZ and documents/JST/abc.pdf; a
            // type outside the three cases gives empty strings for both.
            DocumentDisplayName = DocType switch
            {
                TeldeNorDocumentType.Info => $"Rating Information Card - {Acronym}",
                TeldeNorDocumentType.Ladr => $"LaDR/OaRS - {Acronym}",
                TeldeNorDocumentType.Jst => $"JST - {Acronym}",
                _ => string.Empty
            };

            DocumentLocation = DocType switch
            {
                TeldeNorDocumentType.Info => $"documents/Info/{FileName}",
                TeldeNorDocumentType.Ladr => $"documents/LaDR/{FileName}",
                TeldeNorDocumentType.Jst => $"documents/JST/{FileName}",
                _ => string.Empty
            };
        }
        #endregion
    }
}
