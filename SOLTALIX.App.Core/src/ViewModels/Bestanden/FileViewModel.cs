/*
 * Shows one archived file and the actions on it: a preview chosen by file type, a scan request,
 * rename, move and delete, all carried out through IBestandenPresentation. Every assignment to
 * File goes through its setter, which recomputes FileUrl and ShowScanStatus; this holds whether
 * the value comes from Prepare, a refresh, a download, a scan, or an edit or move result. Prepare
 * must run before data loading or any command, because they read File and its Id. The edit, move
 * and delete flows switch off a shared _canExecute flag that the command predicates read, so one
 * flow is not started on top of another.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using SOLTALIX.App.Core.Attributes;
using SOLTALIX.App.Core.Exceptions;
using SOLTALIX.App.Core.Extensions;
using SOLTALIX.App.Core.Logging.Interfaces;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Models.Enums;
using models = SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Presentation.Interfaces;
using SOLTALIX.App.Core.TextProviders;
using SOLTALIX.App.Core.ViewModels.BaseTypes;
using SOLTALIX.App.Core.Wrappers.Interfaces;
using MvvmCross.Commands;
using Xamarin.Essentials;
using MvvmCross.Localization;
using MvvmCross.ViewModels;

namespace SOLTALIX.App.Core.ViewModels.Bestanden
{
    [TextResource]
    public class FileViewModel : RefreshViewModelBase, IMvxViewModel<FileViewModel.Parameter>
    {
        private readonly IBestandenPresentation _bestandenPresentation;
        private readonly ILogService _logService;
        private readonly ISnackbar _snackbarWrapper;
        private readonly ILauncher _launcher;
        
        private bool _isImage;
        /// <summary>
        /// Set once in Prepare. Together with the file's scan status it decides whether
        /// InitializeToolbarItems adds the scan item.
        /// </summary>
        private bool _showHerkenIcon;
        private bool _canOpenFile;
        
        /// <summary>
        /// The command predicates read this flag. It starts true and SetCanExecuteActions toggles
        /// it around the edit, move and delete flows.
        /// </summary>
        private bool _canExecute;

        private models.File _file;
        private string _fileUrl;
        private bool _showScanStatus;

        public override IMvxLanguageBinder TextSource => new MvxLanguageBinder("SOLTALIX.App", "Bestanden");
        public IMvxAsyncCommand OpenPreviewCommand { get; }
        public IMvxAsyncCommand ScanCommand { get; }
        public IMvxAsyncCommand EditCommand { get; }
        public IMvxCommand RefreshCommand { get; set; }
        public IMvxAsyncCommand MoveFileCommand { get; set; }
        public IMvxAsyncCommand DeleteFileCommand { get; set; }

        public models.File File
        {
            get => _file;
            set
            {
                // SetProperty runs first, so RefreshFileRelatedProperties reads the new file.
                SetProperty(ref _file, value);
                RefreshFileRelatedProperties();
            }
        }

        public string FileUrl
        {
            get => _fileUrl;
            set => SetProperty(ref _fileUrl, value);
        }
        public bool ShowScanStatus
        {
            get => _showScanStatus;
            set => SetProperty(ref _showScanStatus, value);
        }

        public bool IsImage
        {
            get => _isImage;
            set
            {
                SetProperty(ref _isImage, value);
                // IsNotImage is computed from the same field, so its change notification is raised
                // here by hand.
                RaisePropertyChanged(() => IsNotImage);
            }
        }

        public bool IsNotImage => !_isImage;
        public bool CanOpenFile { get => _canOpenFile; set => SetProperty(ref _canOpenFile, value); }

        public FileViewModel(IBestandenPresentation bestandenPresentation, ILogService logService, ISnackbar snackbarWrapper, ILauncher launcher)
        {
            _bestandenPresentation = bestandenPresentation;
            _logService = logService;
            _snackbarWrapper = snackbarWrapper;
            _launcher = launcher;

            _canExecute = true;
            _canOpenFile = true;

            OpenPreviewCommand = new MvxAsyncCommand(OpenPreview, () => _canExecute);
            ScanCommand = new MvxAsyncCommand(async () => await Scan(), () => _canExecute);
            EditCommand = new MvxAsyncCommand(async () => await Edit(), () => _canExecute);
            RefreshCommand = new MvxCommand(async () => await InitializeData());
            MoveFileCommand = new MvxAsyncCommand(MoveFile, () => _canExecute);
            DeleteFileCommand = new MvxAsyncCommand(DeleteFile, () => _canExecute);
        }

        /// <summary>
        /// Reloads the file by the Id of the current one. On failure the server message, when there
        /// is one, is shown and then a generic refresh error, so two snackbars can appear; File
        /// keeps its previous value.
        /// </summary>
        protected override async Task InitializeDataTask()
        {
            var result = await _bestandenPresentation.RefreshFile(_file.Id);

            if (!result.Success)
            {
                if (!string.IsNullOrEmpty(result.ErrorMessage))
                {
                    _snackbarWrapper.ShowSnackbar(result.ErrorMessage, SnackbarDuration.Long);
                }

                _snackbarWrapper.ShowSnackbar(TextSource.GetText("RefreshingError"), SnackbarDuration.Long);
                return;
            }

            File = result.Result;
        }

        public void Prepare(FileViewModel.Parameter parameter)
        {
            // File is assigned before the toolbar is built because InitializeToolbarItems reads
            // File.ScanStatus and the ShowHerkenIcon flag.
            File = parameter.File;
            _showHerkenIcon = parameter.ShowHerkenIcon;
            IsImage = File.FileType == FileType.Image;
            InitializeToolbarItems();
        }

        protected override void InitializeToolbarItems()
        {
            // The scan item is offered only when the parameter allowed it and the file's status is
            // GeenStatus or OnvoldoendeCredits. Otherwise a null placeholder keeps the list
            // literal whole and is filtered out below.
            var config = new List<ToolbarItemConfig>
            {
                _showHerkenIcon && (File.ScanStatus == ScanStatus.GeenStatus || File.ScanStatus == ScanStatus.OnvoldoendeCredits)
                    ? new ToolbarItemConfig { Name = TextSource.GetText("Scan"), Icon = "icon_herkennen", Command = ScanCommand }
                    : null,
                new ToolbarItemConfig
                {
                    Name = SharedTextSource.GetText("Edit"),
                    Icon = "edit_icon",
                    Command = EditCommand
                },
                new ToolbarItemConfig
                {
                    Command = MoveFileCommand,
                    Icon = "move_icon",
                    Name = SharedTextSource.GetText("Move")
                },
                new ToolbarItemConfig
                {
                    Command = DeleteFileCommand,
                    Icon = "delete_icon",
                    Name = SharedTextSource.GetText("Delete")
                }
            };

            //Remove empty entries
            var filteredConfig = config.Where(i => i != null);

            // Clearing first lets this run again after a scan without duplicating items.
            ToolbarItems.Clear();
            ToolbarItems.AddRange(filteredConfig);
        }

        /// <summary>
        /// Handles image load failures. Only image files are affected, and for them opening the
        /// file is switched off through CanOpenFile.
        /// </summary>
        public void OnImageLoadingError(Exception exception)
        {

            if (File.FileType == FileType.Image)
            {
                _logService.Error(this, "FFImageLoading error", exception);
                _snackbarWrapper.ShowSnackbar(TextSource.GetText("DocumentFailedToLoadError"), SnackbarDuration.Long);
                CanOpenFile = false;
            }
        }

        /// <summary>
        /// After a confirmed request, the returned file replaces File and the toolbar is rebuilt.
        /// The scan item therefore disappears once the status is no longer GeenStatus or
        /// OnvoldoendeCredits.
        /// </summary>
        private async Task Scan()
        {
            if (await UserDialogs.ConfirmAsync(TextSource.GetText("ScanConfirm"), TextSource.GetText("Scan")))
            {
                UserDialogs.ShowLoading();

                var response = await _bestandenPresentation.ScanFile(_file.Id);

                // Loading is hidden before the result check, so both branches leave the dialog
                // closed.
                UserDialogs.HideLoading();

                if (!response.Success)
                {
                    _snackbarWrapper.ShowSnackbar(response.ErrorMessage, SnackbarDuration.Long);
                    return;
                }
                
                _snackbarWrapper.ShowSnackbar(TextSource.GetText("ScanRequested"), SnackbarDuration.Long);

                File = response.Result;
                
                InitializeToolbarItems();
            }
        }

        /// <summary>
        /// Images and PDFs open in their own preview screens, and any other type goes to the
        /// platform launcher. Any exception is logged and reported as a load error, and the finally
        /// block closes the loading dialog on every path.
        /// </summary>
        private async Task OpenPreview()
        {
            try
            {
                UserDialogs.ShowLoading();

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
            catch (Exception e)
            {
                _logService.Error(this, "Loading file preview failed", e);
                UserDialogs.Alert(TextSource.GetText("DocumentFailedToLoadError"));
            }
            finally
            {
                UserDialogs.HideLoading();
            }
        }

        private async Task OpenImagePreview()
        {
            if (await LoadDocument())
            {
                var parameters = new ImagePreviewViewModel.Parameter
                {
                    DisplayName = File.DisplayName,
                    FullPath = File.FilePath
                };
                await NavigationService.Navigate<ImagePreviewViewModel, ImagePreviewViewModel.Parameter>(parameters);
            }
        }

        private async Task OpenPdfPreview()
        {
            if (await LoadDocument())
            {
                var parameters = new PdfPreviewViewModel.Parameter
                {
                    DisplayName = File.DisplayName,
                    FullPath = File.FilePath
                };
                await NavigationService.Navigate<PdfPreviewViewModel, PdfPreviewViewModel.Parameter>(parameters);
            }
        }

        private async Task OpenDocument()
        {
            if (await LoadDocument())
            {
                await _launcher.OpenAsync(new OpenFileRequest
                {
                    File = new ReadOnlyFile(File.FilePath)
                });
            }
        }

        /// <summary>
        /// Downloads the file and replaces File with the result, whose FilePath the callers then
        /// use. On failure it shows the server message and returns false, so nothing opens.
        /// </summary>
        private async Task<bool> LoadDocument()
        {
            var fileResult = await _bestandenPresentation.DownloadFile(_file.Id);

            if (fileResult.Success)
            {
                File = fileResult.Result;
                return true;
            }
            else
            {
                _snackbarWrapper.ShowSnackbar(fileResult.ErrorMessage, SnackbarDuration.Long);
                return false;
            }
        }

        /// <summary>
        /// With no file, the URL and scan status are reset rather than left over from the previous
        /// file.
        /// </summary>
        private void RefreshFileRelatedProperties()
        {
            if (File != null)
            {
                FileUrl = _bestandenPresentation.GetFileUrl(File.Id);
                ShowScanStatus = _bestandenPresentation.ShouldShowScanStatus(File);
            }
            else
            {
                FileUrl = null;
                ShowScanStatus = false;
            }
        }

        private async Task Edit()
        {
            // Commands stay disabled for as long as the awaited navigation takes.
            SetCanExecuteActions(false);
            
            var parameters = new FileFormViewModel.Parameter
            {
                OnCompletionAction = newFile =>
                {
                    File = newFile;
                    RaisePropertyChanged("Naam");
                    RaisePropertyChanged("DisplayName");
                },
                File = File
            };
            await NavigationService.Navigate<FileFormViewModel, FileFormViewModel.Parameter>(parameters);
            
            SetCanExecuteActions(true);
        }

        /// <summary>
        /// Opens the folder picker as a modal in directory-selection mode. The chosen directory is
        /// handed to ExecuteMoveFile.
        /// </summary>
        private async Task MoveFile()
        {
            SetCanExecuteActions(false);

            var parameters = new FolderViewModel.Parameter
            {
                Mode = FolderViewModelMode.SelectDirectory,
                OnDirectorySelectedFunc = ExecuteMoveFile
            };
            
            await NavigationService.NavigateAsModal<FolderViewModel, FolderViewModel.Parameter>(parameters, true, true);
            
            SetCanExecuteActions(true);
        }

        private async Task DeleteFile()
        {
            SetCanExecuteActions(false);

            // On success the screen closes. On failure the server message is shown, or
            // RemoveFailedMessage when that message is null. Commands are re-enabled in every
            // case, including a declined confirmation.
            if (await UserDialogs.ConfirmAsync(TextSource.GetText("ConfirmDeleteFileMessage")))
            {
                UserDialogs.ShowLoading();

                var result = await _bestandenPresentation.DeleteFile(_file);

                if (result.Success)
                {
                    await Close();
                    UserDialogs.HideLoading();
                }
                else
                {
                    UserDialogs.HideLoading();
                    await UserDialogs.AlertAsync(result.ErrorMessage ?? TextSource.GetText("RemoveFailedMessage"));
                }
            }
            
            SetCanExecuteActions(true);
        }

        private async Task ExecuteMoveFile(Directory newParentDirectory)
        {
            try
            {
                await UserDialogs.ShowDefaultLoading();

                // Passes null for the name argument and the Id of the target directory.
                var response = await _bestandenPresentation.UpdateFile(_file, null, newParentDirectory.Id);

                ShowErrorResultIfUnsuccessful(response);

                if (response.Success)
                {
                    File = response.Result;
                    
                    UserDialogs.HideLoading();
                    
                    // Closes the modal folder picker before the confirmation snackbar is shown.
                    await NavigationService.PopModalStack();

                    // Id 0 is the root, the same Id that FilesOverzichtenViewModel opens, and it
                    // is shown with the RootFolderName text instead of a Naam.
                    var newParentName = newParentDirectory.Id == 0 ? TextSource.GetText("RootFolderName") : newParentDirectory.Naam;
                    
                    _snackbarWrapper.ShowSnackbar(
                        string.Format(TextSource.GetText("MovedTo"), File.Naam, newParentName),
                        SnackbarDuration.Long);
                }
            }
            catch (EbValidationException ex)
            {
                UserDialogs.Alert(ex.Message);
            }
            finally
            {
                UserDialogs.HideLoading();
            }
        }

        /// <summary>
        /// Stores the flag and asks the scan, preview and edit commands to re-evaluate their
        /// predicates, so bound controls update.
        /// </summary>
        private void SetCanExecuteActions(bool canExecute)
        {
            _canExecute = canExecute;
            ScanCommand.RaiseCanExecuteChanged();
            OpenPreviewCommand.RaiseCanExecuteChanged();
            EditCommand.RaiseCanExecuteChanged();
        }

        public class Parameter
        {
            public models.File File { get; set; }
            public bool ShowHerkenIcon { get; set; }
        }
    }
}
