/*
 * Presents the file archive to the view models. Folder contents are cached per directory id as
 * sorted, observable item lists, and are loaded through IBestandenService and the mapper. After
 * uploads, renames, moves and deletes, the affected cache entries are dropped or rebuilt. New
 * files come from the scanner, camera, gallery or document picker after availability and
 * permission checks, and then go on to the add-file screen. V1 files can be listed and uploaded
 * one at a time or in batches, and the availability flag is updated after each successful upload.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using SOLTALIX.App.Core.Constants;
using SOLTALIX.App.Core.ViewModels.Bestanden;
using SOLTALIX.App.Core.TextProviders;
using SOLTALIX.App.Core.Extensions;
using SOLTALIX.App.Core.Logging.Interfaces;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Core.Models.V1;
using SOLTALIX.App.Core.Models.View;
using SOLTALIX.App.Core.Plugins;
using SOLTALIX.App.Core.Services.BaseTypes;
using SOLTALIX.App.Core.Services.Interfaces;
using SOLTALIX.App.Core.Wrappers.Interfaces;
using IFileProvider = SOLTALIX.App.Core.Plugins.IFileProvider;
using FileResult = SOLTALIX.App.Core.Plugins.FileResult;
using MvvmCross;
using MvvmCross.Localization;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Acr.UserDialogs;
using SOLTALIX.App.Core.Presentation.BaseTypes;
using SOLTALIX.App.Core.Presentation.Interfaces;
using Xamarin.Essentials;

namespace SOLTALIX.App.Core.Presentation
{
    /// <summary>
    /// Lists IFolderItem values in which directories come before files. Entries in
    /// FolderItemsDictionary are the cache that LoadDirectory and IsDirectoryInCache consult.
    /// </summary>
    public class BestandenPresentation : ListPresentationBase<IFolderItem>, IBestandenPresentation
    {
        private readonly IBestandenService _bestandenService;
        private readonly IMapper _mapper;
        private readonly ILogService _logService;
        private readonly IPreferences _preferences;
        private readonly IPhotoProvider _photoProvider;
        private readonly IPermissions _permissionWrapper;
        private readonly IDeviceInfo _deviceInfo;
        private readonly IFileProvider _fileProvider;
        private readonly ISnackbar _snackbar;

        /// <summary>
        /// Maps a directory id to the ordered items shown for that directory. Having a key counts
        /// as "cached", so removing a key or clearing the dictionary forces the next LoadDirectory
        /// to call the service again.
        /// </summary>
        private Dictionary<int, MvxObservableCollection<IFolderItem>> _folderItemsDictionary;
        private bool _v1FilesPresent;

        protected override PermissionKey PermissionKey => PermissionKey.DigitaalArchief;

        /// <summary>
        /// Texts for folder loading errors, looked up under the FilesOverzichtenViewModel name.
        /// </summary>
        protected IMvxLanguageBinder FolderTextSource { get; } = new MvxLanguageBinder("SOLTALIX.App",
            nameof(FilesOverzichtenViewModel));

        protected IMvxLanguageBinder TextSource { get; } = new EbLanguageBinder("SOLTALIX.App", "Bestanden");
        /// <summary>
        /// Expression-bodied, so each access builds a new binder instead of reusing one.
        /// </summary>
        protected IMvxLanguageBinder ErrorTextSource => new MvxLanguageBinder("SOLTALIX.App", "GenericErrors");

        /// <summary>
        /// This list is never paged; a directory is always loaded in a single request.
        /// </summary>
        public override bool MoreDataAvailable => false;

        public Dictionary<int, MvxObservableCollection<IFolderItem>> FolderItemsDictionary
        {
            get => _folderItemsDictionary;
            set => SetProperty(ref _folderItemsDictionary, value);
        }

        public BestandenPresentation(IBestandenService bestandenService,
            IUserService userService, IMapper mapper, ILogService logService, IPreferences preferences,
            IPhotoProvider photoProvider, IPermissions permisssionWrapper, IDeviceInfo deviceInfo,
            IFileProvider fileProvider, ISnackbar snackbar) : base(userService)
        {
            _bestandenService = bestandenService;
            _mapper = mapper;
            _logService = logService;
            _preferences = preferences;
            _photoProvider = photoProvider;
            _permissionWrapper = permisssionWrapper;
            _deviceInfo = deviceInfo;
            _fileProvider = fileProvider;
            _snackbar = snackbar;
            // Created in the constructor so that every ContainsKey, Clear and Remove call below
            // works on a non-null dictionary.
            FolderItemsDictionary = new Dictionary<int, MvxObservableCollection<IFolderItem>>();
        }

        /// <summary>
        /// Refreshes the V1 availability flag before the base initialization runs, so bindings see
        /// the current value from the start.
        /// </summary>
        protected override Task<ServiceResult> InitializeTask()
        {
            UpdateV1FileAvailability();
            return base.InitializeTask();
        }

        /// <summary>
        /// Skips the cache check in LoadDirectory and always asks the service. While Busy is set it
        /// returns a failure with no error type or message, and does not load.
        /// </summary>
        public async Task<ServiceResult<Models.Directory>> RefreshDirectory(int directoryId)
        {
            if (Busy)
            {
                _logService.Info(this, "RefreshDirectory stopped, still busy");
                return new ServiceResult<Models.Directory> {Success = false};
            }

            return await LoadDirectoryFromService(directoryId);
        }

        /// <summary>
        /// Runs synchronously. Refreshing is true only for the duration of the call and is reset in
        /// finally. A service failure keeps its error data through ServiceResult.Copy, and an
        /// exception becomes a Generic error with localized text.
        /// </summary>
        public ServiceResult<MvxObservableCollection<IFolderItem>> InitializeV1Files()
        {
            try
            {
                Refreshing = true;

                var serviceResult = _bestandenService.GetV1Files();

                return serviceResult.Success
                    ? ServiceResult.SuccessResult(new MvxObservableCollection<IFolderItem>(
                        serviceResult.Result))
                    : ServiceResult.Copy<MvxObservableCollection<IFolderItem>, IList<V1File>>(serviceResult);
            }
            catch (Exception ex)
            {
                _logService.Error(this, "Getting V1 files failed", ex);
                return new ServiceResult<MvxObservableCollection<IFolderItem>>
                {
                    Error = ServiceErrorType.Generic,
                    ErrorMessage = FolderTextSource.GetText("V1FilesError")
                };
            }
            finally
            {
                Refreshing = false;
            }
        }

        /// <summary>
        /// On a cache hit it returns the directory from the service's storage rather than from the
        /// dictionary, and the dictionary items are left as they are. On a miss it goes through
        /// LoadDirectoryFromService, which also fills the dictionary.
        /// </summary>
        public async Task<ServiceResult<Models.Directory>> LoadDirectory(int directoryId)
        {
            if (Busy)
            {
                _logService.Info(this, "LoadDirectory stopped, still busy");
                return new ServiceResult<Models.Directory> {Success = false};
            }

            if (FolderItemsDictionary.ContainsKey(directoryId))
            {
                var directory = _bestandenService.GetDirectoryFromStorage(directoryId);
                _logService.Info(this, $"Directory with id {directoryId} already in cache");
                return ServiceResult.SuccessResult(directory);
            }

            _logService.Info(this, $"Directory with id {directoryId} not in cache, request from BestandenService");
            return await LoadDirectoryFromService(directoryId);
        }

        public bool IsDirectoryInCache(int directoryId) => FolderItemsDictionary.ContainsKey(directoryId);

        /// <summary>
        /// Fetches a directory (id 0 means the root), maps it through the mapper, rebuilds its
        /// dictionary entry, and returns the mapped instance. Failed results go to the base class's
        /// HandleServiceErrorResult; exceptions become a Generic error with localized text.
        /// </summary>
        private async Task<ServiceResult<Models.Directory>> LoadDirectoryFromService(int directoryId)
        {
            try
            {
                Refreshing = true;

                var serviceResult = await GetDirectory(directoryId);

                if (serviceResult.Success)
                {
                    // The sorting and IsFirstFile flags in ProcessDirectoryResult are applied to
                    // this mapped object, and the same object is returned to the caller.
                    var result = _mapper.Map<Models.Directory, Models.Directory>(serviceResult.Result);

                    ProcessDirectoryResult(result);

                    Refreshing = false;
                    return ServiceResult.SuccessResult(result);
                }

                return HandleServiceErrorResult<Models.Directory>(serviceResult);
            }
            catch (Exception ex)
            {
                _logService.Error(this, "Getting folder failed", ex);
                return new ServiceResult<Models.Directory>
                {
                    Error = ServiceErrorType.Generic,
                    ErrorMessage = FolderTextSource.GetText("LoadingError")
                };
            }
            finally
            {
                Refreshing = false;
            }
        }

        /// <summary>
        /// Starts a server-side scan. If that fails, its error, message and title are copied into a
        /// File-typed result. If it succeeds, the file is fetched again through RefreshFile so the
        /// caller and the cached listing get the new scan state.
        /// </summary>
        public async Task<ServiceResult<File>> ScanFile(int fileId)
        {
            var scanResult = await _bestandenService.ScanFile(fileId);

            if (!scanResult.Success)
            {
                return new ServiceResult<File>
                {
                    Success = false,
                    Error = scanResult.Error,
                    ErrorMessage = scanResult.ErrorMessage,
                    ErrorTitle = scanResult.ErrorTitle
                };
            }

            return await RefreshFile(fileId);
        }

        /// <summary>
        /// Successful results pass through unchanged. On failure the error message is replaced with
        /// a fixed Dutch text, whatever the service reported.
        /// </summary>
        public async Task<ServiceResult<File>> DownloadFile(int fileId)
        {
            var documentResult = await _bestandenService.DownloadDocument(fileId);
            if (documentResult.Success)
            {
                return documentResult;
            }

            documentResult.ErrorMessage = "Bestand kon niet worden geladen";
            return documentResult;
        }

        /// <summary>
        /// Any status other than GeenStatus is shown, including failure states.
        /// </summary>
        public bool ShouldShowScanStatus(File file) => file.ScanStatus != ScanStatus.GeenStatus;

        /// <summary>
        /// Combines the current environment's base URL, the download endpoint and the id; for
        /// example, fileId 42 gives "&lt;base&gt;&lt;download&gt;/42".
        /// </summary>
        public string GetFileUrl(int fileId) =>
            $"{Endpoints.CurrentEnvironment.BaseUrl}{Endpoints.Bestanden.Download}/{fileId}";

        /// <summary>
        /// Builds the display order. Directories with IsMailEnHerkenInbox set come first (a
        /// descending sort on a bool puts true before false), then the rest by Naam, then the files
        /// by DisplayName. Example: directories "B", inbox "Z" and "A" become Z, A, B, followed by
        /// the files.
        /// </summary>
        private void ProcessDirectoryResult(Models.Directory directory)
        {
            // Create a temp list for easier insert
            var tempResult = new List<IFolderItem>();

            var hasChildDirectories = directory.Directories.Count > 0;
            if (hasChildDirectories)
            {
                // Insert all directories first
                tempResult.InsertRange(0, directory.Directories.OrderByDescending(x => x.IsMailEnHerkenInbox).ThenBy(x => x.Naam).ToList());
            }

            // Get all files from directory
            var filesToAdd = directory.Files.OrderBy(x => x.DisplayName)
                .ToList();

            // Note that the firstfile is only the 1st item after the directories, otherwise we continue as normal with scroll index positions.
            for (int i = 0; i < filesToAdd.Count; i++)
            {
                // With 2 directories and 3 files, only the first sorted file gets IsFirstFile =
                // true. With no directories, no file is flagged.
                filesToAdd[i].IsFirstFile = i == 0 && hasChildDirectories;
            }

            // Add our files to the final result
            tempResult.AddRange(filesToAdd);

            // An existing collection is cleared and refilled rather than replaced, so anything
            // bound to that instance sees the new items. A new collection is created only for a
            // directory that has no entry yet.
            if (FolderItemsDictionary.ContainsKey(directory.Id))
            {
                FolderItemsDictionary[directory.Id].Clear();
                FolderItemsDictionary[directory.Id].AddRange(tempResult);
            }
            else
            {
                FolderItemsDictionary[directory.Id] = new MvxObservableCollection<IFolderItem>(tempResult);
            }
        }

        /// <summary>
        /// Null and 0 both mean the root directory, which has its own service call.
        /// </summary>
        private Task<ServiceResult<Models.Directory>> GetDirectory(int? directoryId)
        {
            if (!directoryId.HasValue || directoryId.Value == 0)
            {
                return _bestandenService.GetRootDirectory();
            }

            return _bestandenService.GetDirectory(directoryId.Value);
        }

        /// <summary>
        /// Resolves the navigation service from the IoC container on each call and opens the folder
        /// in Browser mode.
        /// </summary>
        public async Task NavigateToDirectory(Models.Directory directory) => await Mvx.IoCProvider.Resolve<IMvxNavigationService>()
            .Navigate<FolderViewModel, FolderViewModel.Parameter>(new FolderViewModel.Parameter
            {
                Mode = FolderViewModelMode.Browser,
                Directory = directory,
            });

        /// <summary>
        /// A failed upload leaves the cache and preferences untouched. On success the target
        /// directory is rebuilt from storage, and then that directory and its parent are removed
        /// from the dictionary if cached, so the next LoadDirectory fetches them from the service.
        /// </summary>
        public async Task<ServiceResult<File>> UploadFile(string fileNameWithExtension, string filePath,
            bool scanFile,
            int? directoryId)
        {
            var uploadResult = await _bestandenService.UploadFile(fileNameWithExtension, filePath, scanFile, directoryId);
            if (!uploadResult.Success)
            {
                return uploadResult;
            }
            
            UpdateDirectory(directoryId);
            if (directoryId.HasValue)
            {
                InvalidateParentCache(directoryId.Value);
            }

            // Stores the scan choice so it can be used as the default for the next upload.
            _preferences.Set(PreferenceConstants.ScanEnabled, scanFile);

            return ServiceResult.SuccessResult(uploadResult.Result);
        }
        
        /// <summary>
        /// For the external modes the caller's fileResult is used as given; every other mode
        /// obtains the file itself here. A null result (device unavailable, permission denied, or
        /// nothing passed in) and a cancelled result both return silently. Other failures are
        /// logged and shown in a snackbar. Only a successful result navigates to the add-file
        /// screen.
        /// </summary>
        public async Task AddFile(AddFileViewModel.AddFileMode addFileMode, int? directoryId, AddFileViewModel.OnSnackbarShowClickedDelegate onSnackbarShowClicked, FileResult fileResult = null)
        {
            if (addFileMode != AddFileViewModel.AddFileMode.ExternalDocument &&
                addFileMode != AddFileViewModel.AddFileMode.ExternalImage)
            {
                switch (addFileMode)
                {
                    case AddFileViewModel.AddFileMode.Scan:
                        fileResult = await Scan();
                        // The 100 ms pause runs only after a scan, before the result is checked
                        // and any navigation starts.
                        await Task.Delay(100);
                        break;
                    case AddFileViewModel.AddFileMode.Camera:
                        fileResult = await TakePicture();
                        break;
                    case AddFileViewModel.AddFileMode.Gallery:
                        fileResult = await GetPictureFromGallery();
                        break;
                    case AddFileViewModel.AddFileMode.Document:
                        fileResult = await GetDocumentFromDocumentPicker();
                        break;
                }
            }

            if (fileResult == null || !fileResult.Success)
            {
                if (fileResult == null)
                    return;

                switch (fileResult.Reason)
                {
                    case FileResult.FailureReason.Cancelled:
                        return;
                    default:
                    {
                        if (!string.IsNullOrEmpty(fileResult.ErrorMessage))
                        {
                            _logService.Error(this, $"Add file error: {fileResult.ErrorMessage}", null, nameof(AddFile));
                            _snackbar.ShowSnackbar(fileResult.ErrorMessage);
                        }
                        else
                        {
                            _logService.Error(this, $"Add file error without message, mode: {addFileMode}, Reason: {fileResult.Reason}", null, nameof(AddFile));
                            // Used when a failure has no message of its own, so the user still
                            // sees a generic error text.
                            _snackbar.ShowSnackbar(ErrorTextSource.GetText("GenericError"));
                        }

                        break;
                    }
                }
                
                return;
            }

            // The snackbar callback is passed through unchanged, so the add-file screen can hand
            // it on to whatever it shows.
            var addFileParameter = new AddFileViewModel.Parameter{
                DirectoryId = directoryId,
                FileResult = fileResult,
                Mode = addFileMode,
                OnSnackbarShowClicked = onSnackbarShowClicked
            };

            await Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<AddFileViewModel, AddFileViewModel.Parameter>(addFileParameter);
        }

        /// <summary>
        /// Uses the M&amp;H inbox id of the logged-in user's current administration and always
        /// loads from the service, with no Busy check and no cache check. On success it opens the
        /// folder as a modal with the given files highlighted; otherwise the error goes to
        /// HandleServiceErrorResult.
        /// </summary>
        public async Task OpenInboxModal(IEnumerable<int> fileIdsToHighlight)
        {
            var directoryId = UserService.LoggedInUser.CurrentAdministratie.MenHInboxId;
            
            var directoryResult = await LoadDirectoryFromService(directoryId);
            if (directoryResult.Success)
            {
                await Mvx.IoCProvider.Resolve<IMvxNavigationService>()
                    .NavigateAsModal<FolderViewModel, FolderViewModel.Parameter>(new FolderViewModel.Parameter
                    {
                        HighlightFileIds = fileIdsToHighlight,
                        Mode = FolderViewModelMode.Browser,
                        Directory = directoryResult.Result,
                    }, true, true, true, false);
            }
            else
            {
                HandleServiceErrorResult(directoryResult);
            }
        }

        /// <summary>
        /// Makes no network call: it rebuilds the dictionary entry from the service's stored copy,
        /// if one exists. A null id becomes 0 through GetValueOrDefault.
        /// </summary>
        private void UpdateDirectory(int? directoryId)
        {
            var inCacheDirectory = _bestandenService.GetDirectoryFromStorage(directoryId.GetValueOrDefault());
            if (inCacheDirectory != null)
            {
                ProcessDirectoryResult(_mapper.Map<Models.Directory, Models.Directory>(inCacheDirectory));
            }
        }

        /// <summary>
        /// Fetches the file again and rebuilds the stored copy of its directory. Exceptions become
        /// a Generic error with localized text, and Refreshing is reset in finally.
        /// </summary>
        public async Task<ServiceResult<File>> RefreshFile(int fileId)
        {
            try
            {
                var serviceResult = await _bestandenService.GetFile(fileId);

                if (serviceResult.Success)
                {
                    UpdateDirectory(serviceResult.Result.DirectoryId);
                }

                return serviceResult;
            }
            catch (Exception ex)
            {
                _logService.Error(this, "Refreshing file failed", ex);
                return new ServiceResult<File>
                {
                    Error = ServiceErrorType.Generic,
                    ErrorMessage = FolderTextSource.GetText("RefreshingError")
                };
            }
            finally
            {
                Refreshing = false;
            }
        }

        /// <summary>
        /// A null newFileName keeps the current Naam. Otherwise the existing extension is appended;
        /// for example, "rapport" with FileExtension ".pdf" becomes "rapport.pdf".
        /// </summary>
        public async Task<ServiceResult<File>> UpdateFile(File file,
            string newFileName, int? newDirectoryId)
        {
            newFileName = newFileName == null ? file.Naam : $"{newFileName}{file.FileExtension}";

            var result = await _bestandenService.UpdateFile(file, newFileName, newDirectoryId);
            if (result.Success)
            {
                // The whole cache is cleared because a file that moved changes both its old and
                // its new directory. Only the directory the file ends up in is then reloaded from
                // the service.
                FolderItemsDictionary.Clear();
                await LoadDirectoryFromService(result.Result.DirectoryId);

                return ServiceResult.SuccessResult(result.Result);
            }

            _logService.Error(this, result.ErrorMessage, null, nameof(UpdateFile));

            return result;
        }

        /// <summary>
        /// A directory without a parent is created under the root, so id 0 is used for the refresh.
        /// InvalidateParentCache first drops the parent and its own parent if the parent was
        /// cached, and then UpdateDirectory rebuilds the parent's entry from storage.
        /// </summary>
        public async Task<ServiceResult<Models.Directory>> CreateDirectory(Models.Directory directory, bool setAsMenHInbox)
        {
            var directoryResult = await _bestandenService.CreateDirectory(directory, setAsMenHInbox);

            if (!directoryResult.Success)
            {
                _logService.Error(this, directoryResult.ToString(), null, nameof(CreateDirectory));
                return directoryResult;
            }

            var directoryId = directory.ParentDirectoryId.GetValueOrDefault();

            InvalidateParentCache(directoryId);
            UpdateDirectory(directoryId);

            return ServiceResult.SuccessResult(directoryResult.Result);
        }

        /// <summary>
        /// After a successful update every entry is cleared, because the directory may have been
        /// renamed, moved or marked as inbox. Then only this directory is rebuilt from storage.
        /// </summary>
        public async Task<ServiceResult<Models.Directory>> UpdateDirectory(Models.Directory directory, bool setAsMenHInbox)
        {
            var directoryResult = await _bestandenService.UpdateDirectory(directory, setAsMenHInbox);
            
            if (!directoryResult.Success)
            {
                _logService.Error(this, directoryResult.ToString(), null, nameof(UpdateDirectory));
                return directoryResult;
            }
            
            FolderItemsDictionary.Clear();
            UpdateDirectory(directory.Id);

            return ServiceResult.SuccessResult(directoryResult.Result);
        }

        /// <summary>
        /// On success the whole cache is cleared, since entries for the deleted directory, its
        /// parent and its children may all be out of date.
        /// </summary>
        public async Task<ServiceResult> DeleteDirectory(int directoryId)
        {
            var directoryResult = await _bestandenService.DeleteDirectory(directoryId);

            if (!directoryResult.Success)
            {
                _logService.Error(this, directoryResult.ToString(), null, nameof(DeleteDirectory));
                return directoryResult;
            }

            _snackbar.ShowSnackbar(TextSource.GetText("FolderDeleted"));

            FolderItemsDictionary.Clear();

            return ServiceResult.SuccessResult();
        }

        /// <summary>
        /// Only the entry of the file's own directory is dropped; it is reloaded the next time that
        /// directory is opened.
        /// </summary>
        public async Task<ServiceResult> DeleteFile(File file)
        {
            var fileResult = await _bestandenService.DeleteFile(file.Id);

            if (!fileResult.Success)
            {
                _logService.Error(this, fileResult.ToString(), null, nameof(DeleteFile));
                return fileResult;
            }
            if (FolderItemsDictionary.ContainsKey(file.DirectoryId))
            {
                FolderItemsDictionary.Remove(file.DirectoryId);
            }
            _snackbar.ShowSnackbar(TextSource.GetText("FileDeleted"));

            return ServiceResult.SuccessResult();
        }

        /// <summary>
        /// Acts only when storage has the directory and the dictionary has an entry for it.
        /// Example: directory 7 with parent 3, both cached, removes both entries. If only 3 is
        /// cached, nothing is removed. If 7 has no parent, only 7 is removed.
        /// </summary>
        private void InvalidateParentCache(int directoryId)
        {
            var directory = _bestandenService.GetDirectoryFromStorage(directoryId);
            if (directory == null)
                return;

            if (FolderItemsDictionary.ContainsKey(directory.Id))
            {
                FolderItemsDictionary.Remove(directory.Id);

                // Don't continue if we are already at the root
                if (directory.ParentDirectoryId == null)
                    return;

                var parentDirectoryId = directory.ParentDirectoryId.Value;
                if (FolderItemsDictionary.ContainsKey(parentDirectoryId))
                {
                    FolderItemsDictionary.Remove(parentDirectoryId);
                }
            }
        }

        /// <summary>
        /// Returns null when the camera is unavailable or permission is not granted. Otherwise it
        /// opens the scan screen and waits on a TaskCompletionSource until that screen calls one of
        /// the two actions. A cancel yields a cancelled result. SetResult throws if the task is
        /// already completed, so only one of the actions may fire, and only once.
        /// </summary>
        public async Task<FileResult> Scan()
        {
            if (!_photoProvider.CanTakePicture())
            {
                await UserDialogs.AlertAsync(TextSource.GetText("NotAvailable"));
                return null;
            }

            var permissionResult = await _permissionWrapper.CheckAndRequestCameraPermission();

            if (permissionResult != PermissionStatus.Granted)
                return null;

            var documentScanViewModelTcs = new TaskCompletionSource<FileResult>();
            var parameter = new DocumentScanViewModel.Parameter
            {
                OnCancelledAction = () => { documentScanViewModelTcs.SetResult(FileResult.CancelledResult()); },
                OnCompletionAction = (FileResult result) => { documentScanViewModelTcs.SetResult(result); },
            };

            await Mvx.IoCProvider.Resolve<IMvxNavigationService>()
                .Navigate<DocumentScanViewModel, DocumentScanViewModel.Parameter>(parameter);

            // Navigate returns before scanning is finished; this await is what waits for the user
            // to complete or cancel.
            return await documentScanViewModelTcs.Task;
        }

        /// <summary>
        /// Returns null when the device cannot take pictures or camera permission is not granted.
        /// Otherwise it returns the photo provider's result.
        /// </summary>
        public async Task<FileResult> TakePicture()
        {
            if (!_photoProvider.CanTakePicture())
            {
                await UserDialogs.AlertAsync(TextSource.GetText("NotAvailable"));
                return null;
            }

            var permissionResult = await _permissionWrapper.CheckAndRequestCameraPermission();

            if (permissionResult != PermissionStatus.Granted)
                return null;

            return await _photoProvider.TakePictureAsync();
        }

        /// <summary>
        /// Unlike the camera paths, a denied gallery permission returns a cancelled result instead
        /// of null. AddFile treats both without any message.
        /// </summary>
        public async Task<FileResult> GetPictureFromGallery()
        {
            if (!_photoProvider.CanPickPhoto())
            {
                await UserDialogs.AlertAsync(TextSource.GetText("NotAvailable"));
                return null;
            }

            var permissionResult = await _permissionWrapper.CheckAndRequestGalleryPermission();

            if (permissionResult != PermissionStatus.Granted)
                return FileResult.CancelledResult();

            return await _photoProvider.PickPhotoAsync();
        }

        /// <summary>
        /// Hands document selection straight to the file provider; no permission check is made
        /// here.
        /// </summary>
        public async Task<FileResult> GetDocumentFromDocumentPicker() => await _fileProvider.SelectFileAsync();

        public bool V1FilesPresent
        {
            get => _v1FilesPresent;
            set => SetProperty(ref _v1FilesPresent, value);
        }

        /// <summary>
        /// Update available V1 files, so other page can manage the availability of data in this presentation
        /// </summary>
        public void UpdateV1FileAvailability()
        {
            // Asks the service whether any V1 files remain, so other pages can show or hide the V1
            // migration.
            V1FilesPresent = _bestandenService.V1FilesAvailable();
        }

        /// <summary>
        /// After a successful upload the target directory is rebuilt from storage and the root is
        /// requested from the service again. The outcome of that root refresh is ignored, and it
        /// does nothing while Busy is set. The V1 flag is then recalculated.
        /// </summary>
        public async Task<ServiceResult<File>> UploadV1File(V1File v1File, bool scan)
        {
            var uploadResult = await _bestandenService.UploadV1File(v1File, scan);

            if (uploadResult.Success)
            {
                // Update directory
                UpdateDirectory(uploadResult.Result.DirectoryId);
                // Refresh root directory
                await RefreshDirectory(0);
                UpdateV1FileAvailability();
            }

            return uploadResult;
        }

        /// <summary>
        /// Uploads the files one by one and stops at the first failure, returning that result.
        /// Files already uploaded stay uploaded, but the cache and the V1 flag are not refreshed.
        /// When all uploads succeed, only the last file's directory is rebuilt from storage,
        /// followed by the root refresh and the V1 flag update.
        /// </summary>
        public async Task<ServiceResult> UploadV1Files(IList<V1File> v1Files, bool scan)
        {
            // An empty list never changes this value, so directory id 0 is then rebuilt from
            // storage.
            var lastDirectoryId = 0;

            foreach (var v1File in v1Files)
            {
                var uploadResult = await _bestandenService.UploadV1File(v1File, scan);

                if (!uploadResult.Success)
                {
                    return uploadResult;
                }

                lastDirectoryId = uploadResult.Result.DirectoryId;
            }

            UpdateDirectory(lastDirectoryId);
            await RefreshDirectory(0);
            UpdateV1FileAvailability();

            return ServiceResult.SuccessResult();
        }
    }
}
