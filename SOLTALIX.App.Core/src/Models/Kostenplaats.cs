/*
 * Holds one Kostenplaats record stored with LiteDB, with a nullable ParentId and a nested list of
 * the same type, plus a selection flag that notifies bindings but is never stored.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using LiteDB;

namespace SOLTALIX.App.Core.Models
{
    public class Kostenplaats : INotifyPropertyChanged
    {
        [BsonId] public int Id { get; set; }
        public string Omschrijving { get; set; }
        public int? ParentId { get; set; }
        public IList<Kostenplaats> Kostenplaatsen { get; set; }

        [BsonIgnore]
        public event PropertyChangedEventHandler PropertyChanged;

        [BsonIgnore] private bool _isSelected;

        /// <summary>
        /// IsSelected is UI state only: BsonIgnore keeps it out of stored documents, and every set
        /// raises PropertyChanged, even when the value is unchanged.
        /// </summary>
        [BsonIgnore]
        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                _isSelected = value;
                NotifyPropertyChanged(nameof(IsSelected));
            }
        }

        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
