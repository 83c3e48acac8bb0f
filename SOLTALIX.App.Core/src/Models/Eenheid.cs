/*
 * Describes a unit with singular and plural names, stored in LiteDB under an integer Id and shown
 * in pickers through IPickerItem with the singular form as display text. Only IsSelected raises
 * PropertyChanged.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using SOLTALIX.App.Core.Models.View;
using LiteDB;

namespace SOLTALIX.App.Core.Models
{
    public class Eenheid : IPickerItem, INotifyPropertyChanged
    {
        [BsonId]
        public int Id { get; set; }

        [BsonIgnore]
        public string DisplayName { get => Enkelvoud; set => throw new NotImplementedException("Setter niet geimplemteerd"); }

        public string ExtraInfoValue1 => null;

        public string ExtraInfoValue2 => null;

        public string ExtraInfoValue3 => null;

        public string Enkelvoud { get; set; }

        public string Meervoud { get; set; }

        /// <summary>
        /// The explicit implementation gives pickers the integer key as a string, so Id 7 becomes
        /// "7", while the public Id stays an int for LiteDB.
        /// </summary>
        string IPickerItem.Id => Id.ToString();

        [BsonIgnore]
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
                _isSelected = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Units carry no end date, so a unit is never filtered out as inactive.
        /// </summary>
        public bool IsActive => true;

        [BsonIgnore]
        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
