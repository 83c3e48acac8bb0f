/*
 * Drives a screen that collects several photos into one scan. Camera captures come in through
 * OnPictureTaken and gallery picks through GalleryCommand, and both append file paths to
 * ImagePaths, which is shown as thumbnails. Selecting a thumbnail opens ImagePreviewViewModel in
 * edit mode, and its delete and edit callbacks keep ImagePaths in step. The Gereed toolbar item
 * hands the whole list to the caller's completion action and then closes the screen; any other
 * close runs the cancel action instead. Prepare must have supplied the callbacks before Save runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using SOLTALIX.App.Core.Extensions;
using SOLTALIX.App.Core.Plugins;
using SOLTALIX.App.Core.Presentation.Interfaces;
using SOLTALIX.App.Core.TextProviders;
using SOLTALIX.App.Core.ViewModels.BaseTypes;
using SOLTALIX.App.Core.Wrappers.Interfaces;
using MvvmCross.Commands;
using MvvmCross.Localization;
using MvvmCross.ViewModels;

namespace SOLTALIX.App.Core.ViewModels.Bestanden
{
    public class DocumentScanViewModel : BaseViewModel<DocumentScanViewModel.Parameter>
    {
        /// <summary>
        /// Both callbacks come from the Parameter in Prepare. The completion callback is called
        /// directly in Save, and the cancel callback only when the screen closes without saving.
        /// </summary>
        private Action<FileResult> _onCompletionAction;
        private Action _onCancelledAction;
        private MvxObservableCollection<string> _photoPaths;
        /// <summary>
        /// Save sets this just before Close, so the Close override can tell a finished scan from a
        /// cancelled one.
        /// </summary>
        private bool _completed;

        private readonly IFileSystem _fileSystem;
        private readonly IPhotoProvider _photoProvider;
        private readonly IBestandenPresentation _presentation;

        public IMvxAsyncCommand<string> ThumbnailSelectedCommand { get; set; }
        public IMvxAsyncCommand GalleryCommand { get; set; }
        /// <summary>
        /// This class does not assign it, so ScrollThumbnailsToEnd scrolls only after something
        /// else has set it.
        /// </summary>
        public IMvxAsyncCommand ScrollThumbnailsToEndCommand { get; set; }

        public MvxObservableCollection<string> ImagePaths
        {
            get => _photoPaths;
            set => SetProperty(ref _photoPaths, value);
        }

        public override IMvxLanguageBinder TextSource => new EbLanguageBinder("SOLTALIX.App", "Bestanden");

        public DocumentScanViewModel(IFileSystem fileSystem, IPhotoProvider photoProvider, IBestandenPresentation presentation)
        {
            _fileSystem = fileSystem;
            _photoProvider = photoProvider;
            _presentation = presentation;
           
            ImagePaths = new MvxObservableCollection<string>();
        }

        public override void Prepare(Parameter parameter)
        {
            _onCompletionAction = parameter.OnCompletionAction;
            _onCancelledAction = parameter.OnCancelledAction;
        }

        protected override IList<IMvxCommand> InitializeCommands()
        {
            var result = base.InitializeCommands();
            ThumbnailSelectedCommand = new MvxAsyncCommand<string>(ThumbnailSelected);
            GalleryCommand = new MvxAsyncCommand(SelectFromGallery);

            result.Add(ThumbnailSelectedCommand);
            result.Add(GalleryCommand);

            return result;
        }

        /// <summary>
        /// Opens the image in edit mode. The deleted and edited callbacks below update ImagePaths
        /// when the preview reports back.
        /// </summary>
        async Task ThumbnailSelected(string path)
        {
            var parameters = new ImagePreviewViewModel.Parameter
            {
                DisplayName = "Foto bijsnijden",
                FullPath = path,
                IsInEditMode = true,
                OnDeletedAction = OnPhotoDeleted,
                OnEditCompleteAction = OnPhotoEdited
            };

            await NavigationService.Navigate<ImagePreviewViewModel, ImagePreviewViewModel.Parameter>(parameters);
        }

        /// <summary>
        /// Only the first picked file is used. A null or unsuccessful result leaves the list
        /// unchanged.
        /// </summary>
        private async Task SelectFromGallery()
        {
            var galleryResult = await _presentation.GetPictureFromGallery();

            if (galleryResult != null && galleryResult.Success)
            {
                var pickedFile = galleryResult.Files.FirstOrDefault();
                ImagePaths.Add(pickedFile.Path);
                await ScrollThumbnailsToEnd();
            }
        }

        /// <summary>
        /// Removes the path and reinserts it at its old position, so the collection raises change
        /// notifications for the edited image even though its path has not changed. Example: with
        /// three paths and the edited one at index 1, Remove leaves two and Insert(1, path) puts it
        /// back between them. An index past the shortened list is clamped to its end.
        /// </summary>
        void OnPhotoEdited(string path)
        {
            var index = ImagePaths.IndexOf(path);
            ImagePaths.Remove(path);

            if (index > ImagePaths.Count)
            {
                index = ImagePaths.Count;
            }

            ImagePaths.Insert(index, path);
        }

        void OnPhotoDeleted(string path)
        {
            ImagePaths.Remove(path);
        }

        protected override void InitializeToolbarItems()
        {
            base.InitializeToolbarItems();
            ToolbarItems.Add(new ToolbarItemConfig
            {
                Name = "Gereed",
                Icon = "done_icon",
                Command = new MvxAsyncCommand(Save)
            });
        }
        private async Task Save()
        {
            // A null list is treated like an empty one; at least one photo is required.
            if ((ImagePaths?.Count ?? 0) == 0)
            {
                UserDialogs.Alert("Maak ten minste één foto");

                return;
            }

            await UserDialogs.ShowDefaultLoading();

            // Every path is passed on, because the filter accepts all of them.
            _onCompletionAction(FileResult.SuccessResult(ImagePaths, p => true));

            _completed = true;

            UserDialogs.HideLoading();

            await Close();
        }

        /// <summary>
        /// The base close runs first. The cancel action then fires only if Save did not complete.
        /// </summary>
        public override async Task Close()
        {
            await base.Close();

            if (!_completed)
            {
                _onCancelledAction?.Invoke();
            }
        }

        public async Task OnPictureTaken(byte[] imageData, double rotation)
        {
            // Capture stops at 24 photos. The check tests for equality, so the list is expected to
            // grow one photo at a time.
            if (ImagePaths.Count == 24)
            {
                UserDialogs.Alert(TextSource.GetText("MaxPhotoLimitReached"));
                return;
            }

            // The raw bytes go to the cache directory under a timestamp name to the second. The
            // path kept afterwards is the one ResizeImage returns, not this one.
            var tempPath = $"{DateTime.Now:yyyy-MM-dd_HHmmss}.jpg";
            var path = Path.Combine(_fileSystem.CacheDirectory, tempPath);

            File.WriteAllBytes(path, imageData);

            var rotationInt = RotationToInt(rotation);

            var result = await _photoProvider.ResizeImage(path, rotationInt);

            if (!result.Success)
            {
                UserDialogs.Alert(result.ErrorMessage);
                return;
            }

            ImagePaths.Add(result.Files.First().Path);

            await ScrollThumbnailsToEnd();
        }

        private async Task ScrollThumbnailsToEnd()
        {
            await Task.Delay(300); //delay is needed because otherwise it is executed before the interface can catch up
            ScrollThumbnailsToEndCommand?.Execute();
        }

        /// <summary>
        /// Rounds to the nearest whole degree, so 89.6 becomes 90. Values outside the int range
        /// make Convert.ToInt32 throw OverflowException and fall back to 0.
        /// </summary>
        private int RotationToInt(double rotation)
        {
            try
            {
                return Convert.ToInt32(Math.Round(rotation));
            }
            catch (OverflowException)
            {
                return 0;
            }
        }

        public class Parameter
        {
            public Action<FileResult> OnCompletionAction { get; set; }

            public Action OnCancelledAction { get; set; }
        }
    }
}
