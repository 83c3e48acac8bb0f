using SOLTALIX.App.Core.Models.Enums;
using System;

namespace SOLTALIX.App.Core.Models.View
{
    /// <summary>
    /// Common view shape for the inbox, folders and files in one list.
    /// </summary>
    public interface IFolderItem
    {
        int Id { get; }
        string DisplayName { get; }
        DateTime? Datum { get; }
        FolderItemType FolderItemType { get; }
        string Icon { get; }
        ScanStatus ScanStatus { get; }
        string StatusAsString { get; }
        string StatusAsIcon { get; }
        /// <summary>
        /// Marks the first file so the list can style it differently.
        /// </summary>
        bool IsFirstFile { get; }
        /// <summary>
        /// Used when removing a (nested) resource from inbox and b) when navigating to bestanden from a push notification
        /// </summary>
        bool Highlighted { get; set; }
    }
}
