/*
 * Holds one app view's settings for LiteDB, which stores only View and TabPosition; the ignored
 * properties live only in memory. Setting IsBeingDraggedOver raises PropertyChanged so bound UI
 * can update, while the other setters raise nothing.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using LiteDB;

namespace SOLTALIX.App.Core.Models.AppSettings
{
    public class AppViewSetting : INotifyPropertyChanged
    {
        bool _isBeingDraggedOver;
        public Enums.AppView View { get; set; }
        public int TabPosition { get; set; }

        [BsonIgnore]
        public int MeerPosition { get; set; }

        [BsonIgnore]
        public string DisplayName { get; set; }
        [BsonIgnore]
        public bool HasFixedPosition { get; set; }

        [BsonIgnore]
        public bool IsBeingDraggedOver
        {
            get => _isBeingDraggedOver;
            set
            {
                _isBeingDraggedOver = value;
                // Fires on every set, even when the value is unchanged.
                NotifyPropertyChanged();
            }
        }

        [BsonIgnore]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the calling property's name, here "IsBeingDraggedOver".
        /// </summary>
        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
