/*
 * Shows a single image file and, depending on how it was opened, lets the user share it or, in
 * edit mode, save an edited version over it or delete it. Prepare copies the navigation parameter
 * into state, and the toolbar set-up reads that state to choose which single action to offer.
 * Saving and deleting both close the screen and report the file path through callbacks the caller
 * passed in. That is how the caller learns the outcome, since the screen returns no value.
 */
using MvvmCross.Commands;
using MvvmCross.Localization;
using SOLTALIX.App.Core.ViewModels.BaseTypes;
using System;
using MvvmCross.ViewModels;
using SOLTALIX.App.Core.Models.View;
using System.Threading.Tasks;
using System.Drawing;
using Xamarin.Essentials;
using SOLTALIX.App.Core.Wrappers.Interfaces;
using System.IO;
using SOLTALIX.App.Core.Logging;
using MvvmCross.Base;
using SOLTALIX.App.Core.Logging.Interfaces;

namespace SOLTALIX.App.Core.ViewModels.Bestanden
{
    public class ImagePreviewViewModel : BaseViewModel<ImagePreviewViewModel.Parameter>
    {
        public class Parameter
        {
            public string DisplayName { get; set; }
            public string FullPath { get; set; }
            public bool IsInEditMode { get; set; }
            /// <summary>
            /// Both callbacks receive the image path, and either may be null, in which case nothing
            /// is reported. A null OnDeletedAction also hides the delete toolbar item.
            /// </summary>
            public Action<string> OnEditCompleteAction { get; set; }
            public Action<string> OnDeletedAction { get; set; }
        }

        #region private parameters

        private string _imagePath;
        private string _displayName;
        private bool _isInEditMode;
        private Action<string> _onEditCompleteAction;
        private Action<string> _onDeletedAction;
        private bool _hasBeenCropped;

        #endregion

        #region Properties

        private readonly ILauncher _launcher;
        private readonly ILogService _logService;

        public string ImagePath
        {
            get => _imagePath;
            set => SetProperty(ref _imagePath, value);
        }

        public string DisplayName
        {
            get => _displayName;
            set => SetProperty(ref _displayName, value);
        }

        public bool IsInEditMode
        {
            get => _isInEditMode;
            set => SetProperty(ref _isInEditMode, value);
        }

        public bool HasBeenCropped
        {
            get => _hasBeenCropped;
            set => SetProperty(ref _hasBeenCropped, value);
        }

        #endregion
        private IMvxAsyncCommand ShareCommand { get; }
        private IMvxAsyncCommand DeleteCommand { get; }
        /// <summary>
        /// Set by the view to return the on-screen bounds of a named toolbar item, which the share
        /// sheet uses as its presentation source. Rectangle.Empty is passed when no function is
        /// set.
        /// </summary>
        public Func<string, Rectangle> GetShareRectangleFunc { get; set; }
        public override IMvxLanguageBinder TextSource => new MvxLanguageBinder("SOLTALIX.App", "Bestanden");

        public ImagePreviewViewModel(ILauncher launcher, ILogService logService)
        {
            _launcher = launcher;
            ShareCommand = new MvxAsyncCommand(Share);
            DeleteCommand = new MvxAsyncCommand(Delete);
            _logService = logService;
        }

        protected override void InitializeToolbarItems()
        {
            base.InitializeToolbarItems();
            // Reads IsInEditMode and _onDeletedAction, so it depends on Prepare having run.
            // Outside edit mode only Share is offered; in edit mode only Delete is offered, and
            // only if a delete callback exists.
            if (IsInEditMode == false)
            {
                ToolbarItems.Add(new ToolbarItemConfig
                {
                    Command = ShareCommand,
                    Name = "Delen",
                    Icon = "share_icon"
                });
            }
            else if (_onDeletedAction != null)
            {
                ToolbarItems.Add(new ToolbarItemConfig
                {
                    Command = DeleteCommand,
                    Name = "Verwijderen",
                    Icon = "delete_icon"
                });
            }
        }

        private async Task Share()
        {
            // The name passed matches the share toolbar item's Name, so the view can look up that
            // item's bounds.
            var rect = GetShareRectangleFunc?.Invoke("Delen") ?? Rectangle.Empty;
            await _launcher.ShareFileAsync(new ShareFileRequest
            {
                File = new ShareFile(_imagePath),
                PresentationSourceBounds = rect
            });
        }

        public override void Prepare() { }

        public override void Prepare(Parameter parameter)
        {
            ImagePath = parameter.FullPath;
            DisplayName = parameter.DisplayName;
            IsInEditMode = parameter.IsInEditMode;
            _onEditCompleteAction = parameter.OnEditCompleteAction;
            _onDeletedAction = parameter.OnDeletedAction;
            base.Prepare();
        }

        public async Task SaveEditedImageAsync(Stream stream)
        {
            // Create truncates an existing file, so no tail of the old file remains
            // after the new bytes.
            using (var fs = new FileStream(ImagePath, FileMode.Create, FileAccess.ReadWrite, FileShare.None))
            {
                // Copies from the stream's current position, so the caller must rewind a stream
                // that has already been read. The file handle is released when the using block
                // ends, before the screen closes.
                await stream.CopyToAsync(fs);
            }

            CloseCommand.Execute();
            // Runs after the close is requested, and the callback receives the path whose file now
            // holds the saved bytes.
            _onEditCompleteAction?.Invoke(ImagePath);
        }

        private async Task Delete()
        {
            // A failed delete is only logged, and the callback and close below run either way.
            try
            {
                File.Delete(ImagePath);
            }
            catch (Exception ex)
            {
                _logService.Error(this, "Unable to delete image, will continue", ex);
            }
            _onDeletedAction?.Invoke(ImagePath);
            await Close();
        }
    }
}
