/*
 * List contract for the file archive: folder items are kept per directory id in
 * FolderItemsDictionary, and directories and files are loaded, refreshed, uploaded, downloaded,
 * scanned, changed and deleted. V1 files have their own path: InitializeV1Files returns them
 * synchronously, UpdateV1FileAvailability and V1FilesPresent report on them, and they can be
 * uploaded one at a time or as a list.
 */
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Models.V1;
using SOLTALIX.App.Core.Models.View;
using SOLTALIX.App.Core.Plugins;
using SOLTALIX.App.Core.Presentation.BaseTypes;
using SOLTALIX.App.Core.Services.BaseTypes;
using SOLTALIX.App.Core.ViewModels.Bestanden;
using SOLTALIX.App.Core.ViewModels.BaseTypes;
using MvvmCross.ViewModels;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace SOLTALIX.App.Core.Presentation.Interfaces
{
    public interface IBestandenPresentation : IListPresentation<IFolderItem>
    {
        ServiceResult<MvxObservableCollection<IFolderItem>> InitializeV1Files();

        Dictionary<int, MvxObservableCollection<IFolderItem>> FolderItemsDictionary { get; }
        string GetFileUrl(int fileId);
        bool ShouldShowScanStatus(Models.File file);

        Task<ServiceResult<Models.Directory>> LoadDirectory(int directoryId);
        Task<ServiceResult<Models.Directory>> RefreshDirectory(int directoryId);
        Task<ServiceResult<Models.File>> RefreshFile(int fileId);

        bool IsDirectoryInCache(int directoryId);

        bool V1FilesPresent { get; }

        Task NavigateToDirectory(Models.Directory directory);

        /// <summary>
        /// directoryId is nullable, and scanFile is passed as a separate flag next to the upload.
        /// </summary>
        Task<ServiceResult<Models.File>> UploadFile(string fileNameWithExtension, string filePath, bool scanFile, int? directoryId);
        Task<ServiceResult<Models.File>> DownloadFile(int fileId);
        Task<ServiceResult<Models.File>> ScanFile(int fileId);

        /// <summary>
        /// fileResult defaults to null, so a caller may leave out an already picked file.
        /// </summary>
        Task AddFile(AddFileViewModel.AddFileMode addFileMode, int? directoryId, AddFileViewModel.OnSnackbarShowClickedDelegate onSnackbarShowClicked, FileResult fileResult = null);

        void UpdateV1FileAvailability();
        Task<ServiceResult<Models.File>> UploadV1File(V1File v1File, bool scan);
        Task<ServiceResult> UploadV1Files(IList<V1File> v1Files, bool scan);

        /// <summary>
        /// Takes a new file name and a nullable new directory id together in one call.
        /// </summary>
        Task<ServiceResult<Models.File>> UpdateFile(Models.File file, string newFileName, int? newDirectoryId);
        /// <summary>
        /// The setAsMenHInbox flag is taken on both create and update of a directory.
        /// </summary>
        Task<ServiceResult<Models.Directory>> CreateDirectory(Models.Directory directory, bool setAsMenHInbox);
        Task<ServiceResult<Models.Directory>> UpdateDirectory(Models.Directory directory, bool setAsMenHInbox);

        Task<FileResult> GetPictureFromGallery();
        Task<FileResult> GetDocumentFromDocumentPicker();

        Task<ServiceResult> DeleteDirectory(int directoryId);
        Task<ServiceResult> DeleteFile(Models.File file);

        /// <summary>
        /// Takes the ids of the files to highlight when the inbox opens.
        /// </summary>
        Task OpenInboxModal(IEnumerable<int> fileIdsToHighlight);
    }
}
