/*
 * Models one credential in the Credential table, filled either by SQLite-net or by parsing a
 * pipe-separated line of up to ten fields in a fixed order. Stored columns hold the numeric id,
 * title, type, agency, four yes/no flags, snapshot text and description; link ids, ordering,
 * funding and favourite state are ignored and kept only in memory. Setting IsFavorite raises
 * notices for both IsFavorite and FavoriteIcon, since the icon is computed and would otherwise
 * show a stale image.
 */
using Welrodex.Models.Enums.TeldeNor;
using Welrodex.Models.Generic;
using Welrodex.Models.Utilities.TeldeNor;
using SQLite;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Welrodex.Models.TeldeNor.Credential
{
    [Table("Credential")]
    public class Credential : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler? PropertyChanged;
        private void OnPropertyChanged([CallerMemberName] string? propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }


        /// <summary>
        /// A random key is made per object, separate from the numeric Id read from field 0, so two
        /// parses of the same line give two distinct keys.
        /// </summary>
        [PrimaryKey]
        [Column("CredentialId")]
        public Guid CredentialId { get; init; } = Guid.NewGuid();

        [Column("Id")]
        public int Id { get; init; }

        [Column("Title")]
        public string? Title { get; set; }

        [Column("CredentialType")]
        public CredentialType CredentialType { get; init; }

        [Column("Agency")]
        public string? Agency { get; set; }

        [Column("GiBillFlag")]
        public bool GiBillFlag { get; init; }

        [Column("NccaFlag")]
        public bool NccaFlag { get; init; }

        [Column("AnsiFlag")]
        public bool AnsiFlag { get; init; }

        [Column("IcacFlag")]
        public bool IcacFlag { get; init; }

        [Column("CoolSnapshot")]
        public string? CoolSnapshot { get; init; }

        [Column("Description")]
        public string? Description { get; init; }

        /// <summary>
        /// Like LinkId, this is regenerated for every instance and never saved, so it differs each
        /// time a row is loaded.
        /// </summary>
        [Ignore]
        public Guid ContentId { get; } = Guid.NewGuid();

        [Ignore]
        public Guid LinkId { get; } = Guid.NewGuid();

        [Ignore]
        public int LinkOrder { get; set; }

        [Ignore]
        public bool NavyBucksFunded { get; set; }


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

        public Credential() { }

        public Credential(string dataLine)
        {
            // An empty line leaves every column at its default except the generated key.
            if (string.IsNullOrEmpty(dataLine))
                return;

            var fields = dataLine.Split('|');

            // int.Parse throws on non-numeric text, which aborts construction; text fields below
            // are stored exactly as read, without trimming.
            if (fields.Length > 0 && !string.IsNullOrEmpty(fields[0]))
                Id = int.Parse(fields[0]);

            if (fields.Length > 1 && !string.IsNullOrEmpty(fields[1]))
                Title = fields[1];

            if (fields.Length > 2 && !string.IsNullOrEmpty(fields[2]))
                CredentialType = CredentialTypeUtility.Parse(fields[2]);

            if (fields.Length > 3 && !string.IsNullOrEmpty(fields[3]))
                Agency = fields[3];

            // A flag is true only for Y after trimming and upper-casing, so y and a padded Y both
            // count; N, any other text or a missing field leaves it false.
            if (fields.Length > 4 && !string.IsNullOrEmpty(fields[4]))
                GiBillFlag = fields[4].ToUpper().Trim() == "Y";

            if (fields.Length > 5 && !string.IsNullOrEmpty(fields[5]))
                NccaFlag = fields[5].ToUpper().Trim() == "Y";

            if (fields.Length > 6 && !string.IsNullOrEmpty(fields[6]))
                AnsiFlag = fields[6].ToUpper().Trim() == "Y";

            if (fields.Length > 7 && !string.IsNullOrEmpty(fields[7]))
                IcacFlag = fields[7].ToUpper().Trim() == "Y";

            if (fields.Length > 8 && !string.IsNullOrEmpty(fields[8]))
                CoolSnapshot = fields[8];

            if (fields.Length > 9 && !string.IsNullOrEmpty(fields[9]))
                Description = fields[9];
        }
        #endregion
    }
}
