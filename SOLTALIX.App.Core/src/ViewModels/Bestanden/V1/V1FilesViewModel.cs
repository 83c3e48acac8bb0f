/*
 * Lists old V1 files as a folder tab, with multi-select delete and upload and a detail screen for
 * each file. RefreshData reloads the items from the presentation layer, clears any error and turns
 * multi-select off. The toolbar holds Delete and Upload only while multi-select is on and is
 * re-evaluated on each selection change. After deletes, uploads, or a detail screen reporting a
 * change, the screen checks whether any V1 files remain and closes itself with a snackbar once
 * none do.
 */
using SOLTALIX.App.Core.Models.V1;
using MvvmCross.Commands;
using MvvmCross.Localization;
using SOLTALIX.App.Core.Presentation.Interfaces;
using SOLTALIX.App.Core.Services.BaseTypes;
using SOLTALIX.App.Core.Services.Interfaces;
using SOLTALIX.App.Core.ViewModels.BaseTypes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using SOLTALIX.App.Core.Models.View;
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Core.Wrappers.Interfaces;

namespace SOLTALIX.App.Core.ViewModels.Bestanden.V1
{
    public class V1FilesViewModel : BaseFolderViewModel
    {
        public override IMvxLanguageBinder TextSource => new MvxLanguageBinder("SOLTALIX.App", "Bestanden");
        public IMvxAsyncCommand DeleteCommand { get; }
        public IMvxCommand UploadCommand { get; }
        public override string TabTitle => "Oude bestanden";
        public override string Title => TabTitle;
        private readonly IBestandenService _bestandenService;
        private readonly ISnackbar _snackbar;

        public V1FilesViewModel(IBestandenPresentation bestandenPresentation,
            IUserService userService, IBestandenService bestandenService, ISnackbar snackbar) : base(
            bestandenPresentation, userService)
        {
            _bestandenService = bestandenService;
            _snackbar = snackbar;
            DeleteCommand = new MvxAsyncCommand(DeleteFiles);
            UploadCommand = new MvxCommand(UploadFiles);
        }

        private async Task DeleteFiles()
        {
            // A null or empty selection does nothing. Otherwise the user confirms with the
            // selected count in the message; three selected files, for example, produce a prompt
            // built with 3.
            var confirm = SelectedItems?.Count > 0;
            if (confirm)
            {
                confirm = await UserDialogs.ConfirmAsync(
                    TextSource.GetText("MultipleDeleteConfirm", SelectedItems.Count));
            }

            if (confirm)
            {
                // Deleting stops at the first failure with a single alert, so later selected files
                // are not attempted. The list is refreshed either way.
                foreach (var i in SelectedItems)
                {
                    var file = i as V1File;
                    if (!_bestandenService.DeleteV1File(file).Success)
                    {
                        UserDialogs.Alert(TextSource.GetText("DeleteError"));
                        break;
                    }
                }

                await RefreshData();
                await CheckAndHandleFilesProcessed();
            }
        }

        private void UploadFiles()
        {
            var selectedCount = SelectedItems?.Count;
            // A null selection counts as zero, so the sheet only appears when at least one file is
            // selected.
            if ((selectedCount ?? 0) <= 0) return;
            var config = new ActionSheetConfig
            {
                UseBottomSheet = true,
                Options = new List<ActionSheetOption>
                {
                    new ActionSheetOption(TextSource.GetText("Upload"), async () => await UploadFiles(false)),
                    new ActionSheetOption(TextSource.GetText("UploadAndScan"), async () => await UploadFiles(true)),
                    new ActionSheetOption(SharedTextSource.GetText("Cancel"), () => { })
                }
            };
            UserDialogs.ActionSheet(config);
        }

        private async Task UploadFiles(bool scan)
        {
            UserDialogs.ShowLoading();
            var uploadResult =
                await BestandenPresentation.UploadV1Files(
                    SelectedItems.Select(f => (V1File)f).ToList(), scan);
            if (!uploadResult.Success)
            {
                UserDialogs.HideLoading();
                UserDialogs.Alert(uploadResult.ErrorMessage);
            }

            // Reached on both paths, so after a failure alert the list is still refreshed and
            // checked.
            UserDialogs.HideLoading();

            await RefreshData();
            await CheckAndHandleFilesProcessed();
        }

        public override async Task Initialize()
        {
            await RefreshData().ConfigureAwait(false);
        }

        protected override async Task LoadDirectory()
        {
            await RefreshData();
        }

        protected override void InitializeToolbarItems()
        {
            // Called on every selection change, so the count checks keep the two items from being
            // added twice and clear them only once multi-select is off.
            if (MultiSelectEnabled && ToolbarItems.Count == 0)
            {
                ToolbarItems.Add(new ToolbarItemConfig { Name = "Delete", Icon = "delete_icon", Command = DeleteCommand });
                ToolbarItems.Add(new ToolbarItemConfig { Name = "Upload", Icon = "upload_icon", Command = UploadCommand });
            }
            else if(!MultiSelectEnabled && ToolbarItems.Count > 0) 
            {
                ToolbarItems.Clear();
            }
        }

        public override Task RefreshData()
        {
            // Multi-select is turned off before the re-entry guard, so even a call that returns
            // early leaves it disabled.
            MultiSelectEnabled = false;
            if (Refreshing) return Task.CompletedTask;

            try
            {
                ErrorMessage = null;
                Refreshing = true;
                
                // Runs synchronously despite returning a Task; file availability is updated before
                // the file list is requested.
                BestandenPresentation.UpdateV1FileAvailability();
                var getFilesResult = BestandenPresentation.InitializeV1Files();
                if (!getFilesResult.Success)
                {
                    ErrorMessage = getFilesResult.ErrorMessage;
                }
                
                // The result is assigned even when Success is false, alongside the error message.
                // An exception instead leaves FolderItems unchanged and shows a generic localized
                // error.
                FolderItems = getFilesResult.Result;
            }
            catch (Exception ex)
            {
                LogService.Error(this, "Getting V1 files failed", ex);
                ErrorMessage = FolderTextSource.GetText("V1FilesError");
            }
            finally
            {
                Refreshing = false;
            }
            
            return Task.CompletedTask;
        }

        protected override async Task ItemSelected(object item)
        {
            var response = await NavigationService.Navigate<V1FileViewModel, V1File, BooleanResult>(item as V1File);
            if (response != null && response.Result)
            {
                // A true result means the detail screen deleted or uploaded the file. The code
                // then waits 1200 ms, that is 1.2 seconds, before checking whether any V1 files
                // remain.
                await Task.Delay(1200);
                await CheckAndHandleFilesProcessed();
            }
        }

        protected override Task OnSelectionChanged()
        {
            InitializeToolbarItems();
            return Task.CompletedTask;
        }

        private async Task CheckAndHandleFilesProcessed()
        {
            InitializeToolbarItems();
            // The toolbar is rebuilt first to match the current multi-select state. When no V1
            // files are left, a long snackbar is shown and this screen closes.
            if (BestandenPresentation.V1FilesPresent == false)
            {
                _snackbar.ShowSnackbar(TextSource.GetText("V1FilesProcessed"), SnackbarDuration.Long);
                await Close();
            }
        }
    }
}
