/*
 * V1File is a locally stored file shown in a folder list through IFolderItem. Its paths, names and
 * icons come from FileName, and its status members return fixed values because the file has not
 * been uploaded. Only ImageData raises property-change notifications; changes to the other
 * properties do not notify bound views.
 */
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Core.Models.View;
using MvvmCross.Localization;
using MvvmCross.ViewModels;
using System;
using System.IO;

namespace SOLTALIX.App.Core.Models.V1
{
    public class V1File : MvxNotifyPropertyChanged, IFolderItem
    {
        private string _imageData;
        public string FileName { get; set; }

        public DateTime CreatedOn { get; set; }

        public DateTime? UploadedOn { get; set; }

        public string Remark { get; set; }

        /// <summary>
        /// Resolved against the device's documents folder each time it is read.
        /// </summary>
        public string FullPath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), FileName);

        /// <summary>
        /// A new binder for the Bestanden text section is created on every access.
        /// </summary>
        private static IMvxLanguageBinder TextSource => new MvxLanguageBinder("SOLTALIX.App", "Bestanden");

        public string ImageData
        {
            get => _imageData;
            set => SetProperty(ref _imageData, value);
        }

        public string DisplayName
        {
            get
            {
                // A Remark that is blank or only whitespace falls back to the file name without
                // its extension.
                if (!string.IsNullOrWhiteSpace(Remark))
                {
                    return Remark;
                }

                return Path.GetFileNameWithoutExtension(FileName);
            }
        }

        public DateTime? Datum => CreatedOn;

        public string StatusAsString => TextSource.GetText("NotUploaded");

        public FolderItemType FolderItemType => FolderItemType.File;

        /// <summary>
        /// Returns one of three fixed glyph strings, chosen by FileType.
        /// </summary>
        public string Icon
        {
            get
            {
                switch (FileType)
                {
                    case FileType.Image:
                        return "\ue3f4";
                    case FileType.Pdf:
                        return "\ue415";
                    default:
                        return "\ue24d";
                }
            }
        }

        public FileType FileType
        {
            get
            {
                // The match is exact and case-sensitive, so ".JPG" or ".PDF" falls through to
                // FileType.Other.
                switch (Path.GetExtension(FileName))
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

        public string StatusAsIcon => null;

        public ScanStatus ScanStatus => ScanStatus.GeenStatus;

        public bool IsFirstFile => false;

        public int Id => 0;

        public bool Highlighted { get; set; }
    }
}
