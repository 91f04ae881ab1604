/*
 * Holds one link between a career-area number and a credential number, read from a pipe-separated
 * line or from the InDemandCert table. The two numbers are stored columns, but the favourite flag
 * and its icon are marked Ignore, so they live only in memory and must be set again after each
 * load.
 */
using Welrodex.Models.Generic;
using SQLite;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Welrodex.Models.TeldeNor.InDemand
{
    [Table("InDemandCert")]
    public class InDemandCert : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler? PropertyChanged;
        private void OnPropertyChanged([CallerMemberName] string? propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// The initializer gives every new object its own random key, so parsing the same line
        /// twice yields two separate rows.
        /// </summary>
        [PrimaryKey]
        [Column("InDemandCertId")]
        public Guid InDemandCertId { get; init; } = Guid.NewGuid();

        [Column("CareerArea")]
        public int CareerArea { get; init; }

        [Column("Credential")]
        public int Credential { get; init; }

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
                // FavoriteIcon is computed from IsFavorite, so it needs its own notice or a bound
                // icon would keep showing the old image.
                OnPropertyChanged();
                OnPropertyChanged(nameof(FavoriteIcon));
            }
        }

        #region Constructors
        public InDemandCert() { }

        public InDemandCert(string dataLine)
        {
            if (string.IsNullOrEmpty(dataLine))
                return;

            // Field 0 is the career area and field 1 the credential; a missing or empty field
            // leaves 0, while non-numeric text makes int.Parse throw.
            var fields = dataLine.Split('|');

            if (fields.Length > 0 && !string.IsNullOrEmpty(fields[0]))
                CareerArea = int.Parse(fields[0]);

            if (fields.Length > 1 && !string.IsNullOrEmpty(fields[1]))
                Credential = int.Parse(fields[1]);
        }
        #endregion
    }
}
