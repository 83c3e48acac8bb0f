/*
 * Holds a file record whose plain values are stored with LiteDB, and derives display values from
 * them for a bound view. Naam gives FileExtension, which selects FileType, which selects Icon and
 * shapes DisplayName. ScanStatusValue is cast to ScanStatus, which selects localized status text
 * through TextSource and a status glyph. Highlighted is the only member that notifies listeners.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using SOLTALIX.App.Core.Extensions;
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Core.Models.View;
using LiteDB;
using MvvmCross.Localization;
using FileType = SOLTALIX.App.Core.Models.Enums.FileType;

namespace SOLTALIX.App.Core.Models
{
    /// <summary>
    /// Only the plain values are stored. Every [BsonIgnore] member is derived from Naam or
    /// ScanStatusValue, and none of them raises PropertyChanged when those values change.
    /// </summary>
    public class File : IFolderItem, INotifyPropertyChanged
    {
        public int Id { get; set; }
        public string Naam { get; set; }
        public DateTime? Datum { get; set; }
        public int? Size { get; set; }

        public int ScanStatusValue { get; set; }
        public int DirectoryId { get; set; }

        public string FilePath { get; set; }

        /// <summary>
        /// A new binder is built on each read; every status text lookup goes through it.
        /// </summary>
        [BsonIgnore]
        private IMvxLanguageBinder TextSource => new MvxLanguageBinder("SOLTALIX.App", "Bestanden");

        /// <summary>
        /// The empty check returns before FileExtension is read, so an empty Naam never reaches
        /// Path.GetExtension. Only the last match is removed: "scan.pdf.pdf" gives "scan.pdf".
        /// </summary>
        [BsonIgnore]
        public string DisplayName => string.IsNullOrEmpty(Naam) ? string.Empty : Naam.ReplaceLastOccurrence(FileExtension, string.Empty); // remove extension from filename

        /// <summary>
        /// The cast does not check the value, so an undefined stored number becomes a ScanStatus
        /// with no named member, and ToString("G") then yields its digits.
        /// </summary>
        [BsonIgnore]
        public ScanStatus ScanStatus => (ScanStatus)ScanStatusValue;

        /// <summary>
        /// Same lookup as ExtendedStatusAsString, except that GeenStatus gives an empty string here
        /// instead of its localized text.
        /// </summary>
        [BsonIgnore]
        public string StatusAsString => ScanStatus == ScanStatus.GeenStatus ? string.Empty : TextSource.GetText(ScanStatus.ToString("G"));

        [BsonIgnore]
        public string ExtendedStatusAsString => TextSource.GetText(ScanStatus.ToString("G"));

        [BsonIgnore] public FolderItemType FolderItemType => FolderItemType.File;

        [BsonIgnore]
        public string Icon
        {
            get
            {
                // The glyph depends on FileType, so renaming a file can change it.
                switch (FileType)
                {
                    case FileType.Image:
                        return "\uE3F4";
                    case FileType.Pdf:
                        return "\uE415";
                    default:
                        return "\uE873";
                }
            }
        }

        [BsonIgnore]
        public FileType FileType
        {
            get
            {
                // Matching ignores case because FileExtension is lowercased: "Photo.JPG" gives
                // ".jpg" and so Image, while ".gif" falls to Other.
                switch (FileExtension)
                {
                    case ".jpg":
                        return FileType.Image;
                    case ".png":
                        return FileType.Image;
                    case ".jpeg":
                        return FileType.Image;
                    case ".pdf":
                        return FileType.Pdf;
                    default:
                        return FileType.Other;
                }
            }
        }

        [BsonIgnore]
        public string FileExtension => System.IO.Path.GetExtension(Naam).ToLower();

        private bool _highlighted;

        [BsonIgnore]
        public string StatusAsIcon
        {
            get
            {
                switch (ScanStatus)
                {
                    case ScanStatus.Herkend:
                        return "\uE876";
                    case ScanStatus.OnvoldoendeCredits:
                        return "\uE001";
                    case ScanStatus.WordtHerkend:
                        return "\uE8B5";
                    // Every other status, including GeenStatus, shows no icon.
                    default:
                        return string.Empty;
                }
            }
        }

        [BsonIgnore]
        public bool IsFirstFile { get; set; }

        [BsonIgnore]
        public bool Highlighted
        {
            get => _highlighted;
            // This raises PropertyChanged on every assignment, even when the value is unchanged.
            set
            {
                _highlighted = value;
                NotifyPropertyChanged(nameof(Highlighted));
            }
        }

        [BsonIgnore]
        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            // With no subscribers the null-conditional call does nothing.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
