/*
 * Describes a VAT code record that LiteDB stores under its Code and that a picker lists through
 * IPickerItem. Members marked BsonIgnore are derived values or selection state and are not stored.
 * Only IsSelected raises PropertyChanged, so bound views follow selection changes.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Core.Models.View;
using LiteDB;

namespace SOLTALIX.App.Core.Models
{
    public class BtwCode : IPickerItem, INotifyPropertyChanged
    {
        [BsonId]
        public string Code { get; set; }

        /// <summary>
        /// Omschrijving van de Btwcode.
        /// Bvb. LAAG21
        /// </summary>
        public string Omschrijving { get; set; }

        /// <summary>
        /// Percentage waarmee gerekend wordt.
        /// Bvb. als Percentage 21% is, dan wordt gerekend met 1,21
        /// </summary>
        public double? Rekenpercentage { get; set; }

        /// <summary>
        /// Percentage van de code. 
        /// </summary>
        public double? Percentage { get; set; }

        /// <summary>
        /// Naam om weer te geven aan de gebruiker
        /// </summary>
        public string PercentageDisplayName { get; set; }

        public DateTime? Einddatum { get; set; }

        public int Volgorde { get; set; }

        public BtwCodeType BtwCodeType { get; set; }

        /// <summary>
        /// The picker identifies items by the same string LiteDB uses as the key, so Id and Code
        /// cannot differ.
        /// </summary>
        [BsonIgnore]
        public string Id => Code;

        /// <summary>
        /// Reads and writes go straight through to Omschrijving, so a value set here is stored
        /// under that field.
        /// </summary>
        [BsonIgnore]
        public string DisplayName { get => Omschrijving; set => Omschrijving = value; }

        [BsonIgnore]
        public string ExtraInfoValue1 => null;

        [BsonIgnore]
        public string ExtraInfoValue2 => null;

        [BsonIgnore]
        public string ExtraInfoValue3 => null;

        private bool _isSelected;
        [BsonIgnore]
        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }

            set
            {
                // The event fires on every assignment, even when the value is unchanged, and
                // CallerMemberName supplies "IsSelected" as the property name.
                _isSelected = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// A code with no end date stays active. The comparison is strict, so an Einddatum of today
        /// at midnight already makes the code inactive today, while one dated tomorrow is still
        /// active.
        /// </summary>
        [BsonIgnore]
        public bool IsActive => Einddatum == null || Einddatum > DateTime.Today;

        [BsonIgnore]
        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
