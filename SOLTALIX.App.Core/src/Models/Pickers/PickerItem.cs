/*
 * Represents one selectable picker entry that LiteDB can persist, with UI-only values marked
 * BsonIgnore so they are not stored. Optional extra info is kept as an indexed list and exposed
 * through three shortcut properties, and changing the selection raises PropertyChanged for bound
 * views.
 */
using SOLTALIX.App.Core.Models.View;
using LiteDB;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace SOLTALIX.App.Core.Models.Pickers
{
    public class PickerItem : IPickerItem, INotifyPropertyChanged
    {
        private bool _isSelected;

        public string Id { get; set; }
        public string DisplayName { get; set; }
        public string Order { get; set; }
        public IList<PickerItemExtraInfoValue> ExtraInfoValues { get; set; }
        [BsonIgnore]
        public string ExtraInfoValue1 => ExtraInfoValues?.FirstOrDefault(v => v.Index == 0)?.Value;

        [BsonIgnore]
        public string ExtraInfoValue2 => ExtraInfoValues?.FirstOrDefault(v => v.Index == 1)?.Value;

        [BsonIgnore]
        public string ExtraInfoValue3 => ExtraInfoValues?.FirstOrDefault(v => v.Index == 2)?.Value;

        [BsonIgnore]
        public bool IsSelected
        {
            get => _isSelected;
            // Notifies on every assignment, even when the value is unchanged.
            set
            {
                _isSelected = value;
                NotifyPropertyChanged();
            }
        }

        public bool IsActive => true;

        [BsonIgnore]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName supplies the caller's name, so the IsSelected setter reports
        /// "IsSelected".
        /// </summary>
        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
