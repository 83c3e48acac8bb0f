/*
 * Detail screen for one V1File that shows the file, loads image bytes for image files, opens a
 * preview suited to the file type, and lets the user delete or upload it. The file arrives through
 * Prepare; its image data is loaded each time the view appears and cleared on close. Closing
 * returns a BooleanResult whose Result is true only after a successful delete or upload, which
 * tells the calling list that something changed.
 */
using SOLTALIX.App.Core.Models.V1;
using SOLTALIX.App.Core.Presentation.Interfaces;
using SOLTALIX.App.Core.Services.BaseTypes;
using SOLTALIX.App.Core.Services.Interfaces;
using SOLTALIX.App.Core.ViewModels.BaseTypes;
using MvvmCross.Commands;
using MvvmCross.Localization;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Acr.UserDialogs;
using SOLTALIX.App.Core.Models.View;
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Core.Wrappers.Interfaces;
using Xamarin.Essentials;

namespace SOLTALIX.App.Core.ViewModels.Bestanden.V1
{
    public class V1FileViewModel : BaseViewModel<V1File, BooleanResult>
    {
        public override IMvxLanguageBinder TextSource => new MvxLanguageBinder("SOLTALIX.App", "Bestanden");

        private readonly IBestandenPresentation _bestandenPresentation;
        private readonly IBestandenService _bestandenService;
        private readonly ILauncher _launcher;

        public V1File File
        {
            get => _file;
            set => SetProperty(ref _file, value);
        }

        public IMvxAsyncCommand OpenPreviewCommand { get; }
        public IMvxAsyncCommand DeleteCommand { get; }
        public IMvxCommand UploadCommand { get; }
        private V1File _file;

        public V1FileViewModel(IBestandenPresentation bestandenPresentation, IBestandenService bestandenService,
            ILauncher launcher)
        {
            _bestandenPresentation = bestandenPresentation;
            _bestandenService = bestandenService;
            _launcher = launcher;
            OpenPreviewCommand = new MvxAsyncCommand(OpenPreview);
            DeleteCommand = new MvxAsyncCommand(DeleteFile);
            UploadCommand = new MvxCommand(UploadFile);
        }

        protected override void InitializeToolbarItems()
        {
            base.InitializeToolbarItems();
            ToolbarItems.Add(new ToolbarItemConfig { Name = "Delete", Icon = "delete_icon", Command = DeleteCommand });
            ToolbarItems.Add(new ToolbarItemConfig { Name = "Upload", Icon = "upload_icon", Command = UploadCommand});
        }

        public override void Prepare(V1File parameter)
        {
            File = parameter;
        }

        public override void ViewAppeared()
        {
            // Runs on every appearance, including a return from a preview screen, so the image
            // bytes are loaded again each time the screen becomes visible.
            if (File.FileType == FileType.Image)
            {
                LoadImage();
            }
            base.ViewAppeared();
        }

        public override Task Close(BooleanResult returnParam)
        {
            // Clearing ImageData before closing drops the loaded image bytes from the file object
            // passed in through Prepare.
            File.ImageData = null;
            return base.Close(returnParam);
        }

        public override Task Close()
        {
            File.ImageData = null;
            // A close without a delete or upload reports false, so the caller does no follow-up
            // check.
            return Close(new BooleanResult
            {
                Result = false
            });
        }

        private async Task OpenPreview()
        {
            // Images and PDFs open in their own in-app preview screens. Every other type is handed
            // to the launcher, which asks the platform to open the file in another app.
            switch (File.FileType)
            {
                case FileType.Image:
                    await OpenImagePreview();
                    break;
                case FileType.Pdf:
                    await OpenPdfPreview();
                    break;
                default:
                    await OpenDocument();
                    break;
            }
        }

        private async Task OpenPdfPreview()
        {
            var parameter = new PdfPreviewViewModel.Parameter
            {
                DisplayName = File.DisplayName,
                FullPath = File.FullPath
            };

            await NavigationService.Navigate<PdfPreviewViewModel, PdfPreviewViewModel.Parameter>(parameter);
        }

        private async Task OpenImagePreview()
        {
            // IsInEditMode is left false and no callbacks are passed, so the preview offers only
            // sharing and cannot change the file.
            var parameter = new ImagePreviewViewModel.Parameter
            {
                DisplayName = File.DisplayName,
                FullPath = File.FullPath
            };

            await NavigationService.Navigate<ImagePreviewViewModel, ImagePreviewViewModel.Parameter>(parameter);
        }

        private async Task OpenDocument()
        {
            await _launcher.OpenAsync(new OpenFileRequest
            {
                File = new ReadOnlyFile(File.FullPath)
            });
        }

        private void LoadImage()
        {
            // On failure, ImageData keeps its previous value and the service's error message is
            // shown instead.
            var documentResult = _bestandenService.GetV1ImageData(File.FullPath);
            if (documentResult.Success)
            {
                File.ImageData = documentResult.Result;
            }
            else
            {
                UserDialogs.Alert(documentResult.ErrorMessage);
            }
        }

        private async Task DeleteFile()
        {
            var confirm = await UserDialogs.ConfirmAsync(TextSource.GetText("DeleteConfirm"));
            if (confirm)
            {
                // On failure the screen stays open with an error alert. On success it closes with
                // true, so the list checks whether any V1 files remain.
                if (_bestandenService.DeleteV1File(File).Success)
                {
                    await Close(new BooleanResult
                    {
                        Result = true
                    });
                }
                else
                {
                    UserDialogs.Alert(TextSource.GetText("DeleteError"));
                }
            }
        }

        private void UploadFile()
        {
            // Offers a plain upload or an upload with scan; both choices run UploadFile(bool) from
            // the sheet callbacks, and Cancel does nothing.
            var config = new ActionSheetConfig
            {
                UseBottomSheet = true,
                Options = new List<ActionSheetOption>
                {
                    new ActionSheetOption(TextSource.GetText("Upload"), async () => await UploadFile(false)),
                    new ActionSheetOption(TextSource.GetText("UploadAndScan"), async () => await UploadFile(true)),
                    new ActionSheetOption(SharedTextSource.GetText("Cancel"), () => { })
                }
            };
            UserDialogs.ActionSheet(config);
        }

        private async Task UploadFile(bool scan)
        {
            // Success shows a toast and closes with true. Failure keeps the screen open and shows
            // the presentation layer's error message.
            var result = await _bestandenPresentation.UploadV1File(File, scan);
            if (result.Success)
            {
                UserDialogs.Toast(TextSource.GetText("UploadSuccess"));
                await Close(new BooleanResult
                {
                    Result = true
                });
            }
            else
            {
                UserDialogs.Alert(result.ErrorMessage);
            }
        }
    }
}
