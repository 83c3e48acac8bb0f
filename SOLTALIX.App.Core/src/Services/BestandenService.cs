/*
 * Wraps the Bestanden client calls with a local cache of directories and files. Each remote call
 * is preceded by the base-class error setup. A successful response is mapped with AutoMapper and
 * written through to the directory or file DAO. A failure becomes a ServiceResult carrying the
 * server's message or a localized fallback text. Create, move and delete operations also adjust
 * cached child counts, the inbox flag and nested entries so the cache matches the server. A second
 * group of methods handles V1 scans kept as a JSON list in preferences under "Scans": they are
 * uploaded through the same upload path and then removed from disk and from that list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using SOLTALIX.App.Core.Clients.Interfaces;
using SOLTALIX.App.Core.DataAccess.Interfaces;
using SOLTALIX.App.Core.Exceptions;
using SOLTALIX.App.Core.Logging.Interfaces;
using SOLTALIX.App.Core.Models.V1;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Services.BaseTypes;
using SOLTALIX.App.Core.Services.Interfaces;
using SOLTALIX.App.Core.Wrappers.Interfaces;
using SOLTALIX.App.Dto;
using SOLTALIX.App.Dto.Enums;
using MvvmCross.Localization;
using Newtonsoft.Json;
using Directory = SOLTALIX.App.Core.Models.Directory;
using File = SOLTALIX.App.Core.Models.File;

namespace SOLTALIX.App.Core.Services
{
    public class BestandenService : ServiceBase, IBestandenService
    {
        /// <summary>
        /// Source of all remote directory and file operations; its EbCommunicationException
        /// failures are turned into results by the base class.
        /// </summary>
        private readonly IBestandenClient _bestandenClient;
        /// <summary>
        /// Cache of Directory entries keyed by id; it is read back for child-count and inbox-flag
        /// updates and for recursive deletes.
        /// </summary>
        private readonly IBestandenDao _bestandenDao;
        /// <summary>
        /// Cache of File entries keyed by id; DownloadDocument reads it first so an already
        /// downloaded file is served without a network call.
        /// </summary>
        private readonly IFileDao _fileDao;
        private readonly IMapper _mapper;
        private readonly ILogService _logService;
        /// <summary>
        /// Holds the serialized V1 scan list under the "Scans" key; only the V1 methods touch it.
        /// </summary>
        private readonly IPreferences _preferences;
        /// <summary>
        /// Provides the cache directory that DownloadDocument writes file bytes into.
        /// </summary>
        private readonly IFileSystem _fileSystem;

        /// <summary>
        /// A new binder is created on each access; texts come from the "Bestanden" section of the
        /// "SOLTALIX.App" resources.
        /// </summary>
        private IMvxLanguageBinder _textSource => new MvxLanguageBinder("SOLTALIX.App", "Bestanden");

        public BestandenService(
            IBestandenClient bestandenClient,
            IBestandenDao bestandenDao,
            IFileDao fileDao,
            IMapper mapper,
            ILogService logService,
            IPreferences preferences,
            IFileSystem fileSystem)
        {
            _bestandenClient = bestandenClient;
            _bestandenDao = bestandenDao;
            _fileDao = fileDao;
            _mapper = mapper;
            _logService = logService;
            _preferences = preferences;
            _fileSystem = fileSystem;
        }

        public async Task<ServiceResult<Directory>> GetRootDirectory()
        {
            try
            {
                // The phrase passed here is for the base class's formatted errors; validation and
                // communication failures below rely on this setup having run first.
                SetupFormattedErrors("de bestanden", true);
                var result = await _bestandenClient.GetDirectory();
                // The root and id variants share this handler, so both cache the directory and its
                // children the same way.
                return HandleDirectoryResult(result);
            }
            catch (EbCommunicationException e)
            {
                return HandleCommunicationException<ServiceResult<Directory>>(e, "Getting root directory failed");
            }
        }

        public async Task<ServiceResult<Directory>> GetDirectory(int id)
        {
            try
            {
                SetupFormattedErrors("de bestanden", true);
                var result = await _bestandenClient.GetDirectory(id);
                return HandleDirectoryResult(result);
            }
            catch (EbCommunicationException e)
            {
                return HandleCommunicationException<ServiceResult<Directory>>(e, "Getting directory failed");
            }
        }

        public Directory GetDirectoryFromStorage(int directoryId)
        {
            return _bestandenDao.GetItemById(directoryId);
        }

        /// <summary>
        /// Converts a directory response into a result and refreshes the cache: the requested
        /// directory, its direct child directories and its files are stored, but deeper levels are
        /// not.
        /// </summary>
        private ServiceResult<Directory> HandleDirectoryResult(DirectoryDto directoryDto)
        {
            // A missing Error object still yields a failure: the type falls back to Generic and
            // the message to the localized "LoadingError" text.
            if (!directoryDto.Success)
            {
                return new ServiceResult<Directory>
                {
                    Error = directoryDto.Error?.ParsedErrorType.ToServiceErrorType() ?? ServiceErrorType.Generic,
                    ErrorMessage = directoryDto.Error?.Message ?? _textSource.GetText("LoadingError"),
                };
            }

            var directory = _mapper.Map<Directory>(directoryDto);
            // Only the directory fetched by its own call is marked complete; its children arrive
            // as part of the parent's listing.
            directory.HasCompleteDetails = true;
            _bestandenDao.AddOrUpdate(directory);

            foreach (var childDirectory in directory.Directories)
            {
                // Storing the child with the flag cleared overwrites any earlier cached entry for
                // that id that had been marked complete, so the child must be fetched on its own
                // again to regain the flag.
                childDirectory.HasCompleteDetails = false;
                _bestandenDao.AddOrUpdate(childDirectory);
            }

            foreach (var file in directory.Files)
            {
                _fileDao.AddOrUpdate(file);
            }

            return ServiceResult.SuccessResult(directory);
        }

        public async Task<ServiceResult> ScanFile(int fileId)
        {
            try
            {
                SetupFormattedErrors("het bestand", false);
                var result = await _bestandenClient.ScanFile(fileId);
                // Any non-success response becomes a Generic error regardless of the server's
                // error type; only the message comes from the server, with "ScanRequestFailed" as
                // fallback.
                if (result.Success)
                {
                    return ServiceResult.SuccessResult();
                }

                return new ServiceResult
                    {Error = ServiceErrorType.Generic, ErrorMessage = result.Error?.Message ?? _textSource.GetText("ScanRequestFailed")};
            }
            catch (EbCommunicationException e)
            {
                return HandleCommunicationException<ServiceResult<File>>(e, "Scan file failed");
            }
        }

        public async Task<ServiceResult<File>> GetFile(int fileId)
        {
            try
            {
                SetupFormattedErrors("het bestand", false);
                var result = await _bestandenClient.GetFile(fileId);
                if (result.Success)
                {
                    // The mapped file is cached right away, so a later DownloadDocument for the
                    // same id finds it in the DAO without calling GetFile again.
                    var file = _mapper.Map<File>(result);
                    _fileDao.AddOrUpdate(file);
                    return ServiceResult.SuccessResult(file);
                }

                return new ServiceResult<File>
                {
                    Error = ServiceErrorType.Generic,
                    ErrorMessage = result.Error?.Message ?? _textSource.GetText("DocumentFailedToLoadError")
                };
            }
            catch (EbCommunicationException e)
            {
                return HandleCommunicationException<ServiceResult<File>>(e, "Getting file failed");
            }
        }

        /// <summary>
        /// Returns the file with a local FilePath, trying in order: the cached file with an
        /// existing path, then a fresh download into the cache directory. Metadata is fetched via
        /// GetFile only when the DAO has no entry for the id.
        /// </summary>
        public async Task<ServiceResult<File>> DownloadDocument(int fileId)
        {
            try
            {
                SetupFormattedErrors("het bestand", false);
                var file = _fileDao.GetItemById(fileId);
                if (file == null)
                {
                    var fileResult = await GetFile(fileId);
                    // The metadata failure is passed through unchanged, with the same error type
                    // and message, instead of being replaced by the download error text.
                    if (!fileResult.Success)
                    {
                        return new ServiceResult<File>
                        {
                            Error = fileResult.Error,
                            ErrorMessage = fileResult.ErrorMessage,
                        };
                    }

                    file = fileResult.Result;
                }

                // When the stored path still points to an existing file, no bytes are requested;
                // an empty path or a file deleted from disk falls through to a new download.
                if (!string.IsNullOrWhiteSpace(file.FilePath) && System.IO.File.Exists(file.FilePath))
                {
                    return ServiceResult.SuccessResult(file);
                }

                var result = await _bestandenClient.GetFileData(fileId);
                if (!result.Success)
                {
                    return new ServiceResult<File>
                    {
                        Error = result.Error.GetServiceErrorType(),
                        ErrorMessage = result.Error?.Message ?? _textSource.GetText("FileNotFound"),
                    };
                }

                // Names the cache file after the id plus the stored extension: for Id 42 and
                // FileExtension ".pdf" this is "42.pdf" inside the cache directory, so repeated
                // downloads of one file reuse the same name.
                var newFilePath = Path.Combine(_fileSystem.CacheDirectory, $"{file.Id}{file.FileExtension}");
                if (System.IO.File.Exists(newFilePath))
                {
                    System.IO.File.Delete(newFilePath);
                }

                System.IO.File.WriteAllBytes(newFilePath, result.Bytes);
                // The path is saved on the cached file so the check above succeeds on the next
                // call.
                file.FilePath = newFilePath;
                _fileDao.AddOrUpdate(file);
                return ServiceResult.SuccessResult(file);
            }
            catch (EbCommunicationException e)
            {
                return HandleCommunicationException<ServiceResult<File>>(e, "File download communication error");
            }
            catch (Exception e)
            {
                _logService.Error(this, "File download error", e);
            }

            return new ServiceResult<File>
            {
                Error = ServiceErrorType.Generic,
                ErrorMessage = _textSource.GetText("DownloadFileError"),
            };
        }

        /// <summary>
        /// Reads the local file, uploads it base64-encoded and deletes the local copy only after a
        /// successful upload, so a failed upload leaves the file in place for a retry.
        /// </summary>
        public async Task<ServiceResult<File>> UploadFile(string fileName, string filePath, bool scan, int? directoryId = null)
        {
            try
            {
                // The whole file is read into memory and encoded as one string before the request
                // is built.
                var data = Convert.ToBase64String(System.IO.File.ReadAllBytes(filePath));
                var result = await ExecuteUploadFile(fileName, data, scan, directoryId);
                if (result.Success)
                {
                    System.IO.File.Delete(filePath);
                }

                return result;
            }
            catch (FileNotFoundException e)
            {
                _logService.Error(this, "UploadFile: file not found", e);
                return new ServiceResult<File>
                {
                    Success = false,
                    Error = ServiceErrorType.NotFound,
                    ErrorMessage = "Uploaden mislukt, kon bestand niet lezen"
                };
            }
        }

        /// <summary>
        /// Shared by UploadFile and UploadV1File: builds the request, calls the client, and caches
        /// the returned file only when the server reports it as both successful and saved.
        /// </summary>
        private async Task<ServiceResult<File>> ExecuteUploadFile(string fileName, string data, bool scan, int? directoryId = null)
        {
            var request = new UploadFileRequest
            {
                FileName = fileName,
                Data = data,
                Scan = scan,
                DirectoryId = directoryId
            };

            try
            {
                // Unlike the other operations, this uses the default error setup rather than a
                // formatted phrase.
                SetupDefaultErrors();
                var result = await _bestandenClient.UploadFile(request);
                if (result.Success && result.Saved)
                {
                    var newFile = _mapper.Map<File>(result.File);
                    _fileDao.AddOrUpdate(newFile);
                    return ServiceResult.SuccessResult(newFile);
                }

                // A successful call that did not save the file is reported as a Generic error,
                // with the message the server supplied.
                if (result.Success && !result.Saved)
                {
                    return new ServiceResult<File>
                    {
                        Error = ServiceErrorType.Generic,
                        ErrorMessage = result.ErrorMessage
                    };
                }

                if (result.Success && scan && !result.Scanned)
                {
                    return new ServiceResult<File>
                    {
                        Error = ServiceErrorType.Generic,
                        ErrorMessage = result.ErrorMessage
                    };
                }
            }
            catch (EbCommunicationException e)
            {
                return HandleCommunicationException<ServiceResult<File>>(e, "UploadFileError");
            }

            // Reached when the response is not successful, and the result carries the localized
            // "UploadFileError" text.
            return new ServiceResult<File>
            {
                Error = ServiceErrorType.Generic,
                ErrorMessage = _textSource.GetText("UploadFileError"),
            };
        }

        /// <summary>
        /// Renames and/or moves a file on the server and then updates the cached file and, on a
        /// move, the cached child counts of the old and new directories.
        /// </summary>
        public async Task<ServiceResult<File>> UpdateFile(File file, string newFileName, int? newDirectoryId)
        {
            try
            {
                var updateFileRequest = new UpdateFileDto
                {
                    Id = file.Id,
                    Naam = newFileName,
                    DirectoryId = newDirectoryId
                };

                var result = await _bestandenClient.UpdateFile(updateFileRequest);
                if (result.Success)
                {
                    var updatedFile = _mapper.Map<File>(result);
                    _fileDao.AddOrUpdate(updatedFile);

                    // Counts are only adjusted when a target directory id was passed; a rename
                    // alone leaves them untouched. Example: moving a file from directory 3
                    // (ChildCount 5) to directory 7 (ChildCount 2) stores 4 and 3.
                    if (newDirectoryId.HasValue)
                    {
                        // The old directory id is taken from the File object passed in, not from
                        // the server response, so it must reflect where the file was before this
                        // call.
                        var oldDirId = file.DirectoryId;
                        var oldDir = _bestandenDao.GetItemById(oldDirId);
                        // Directories not in the cache are skipped, so counts are only kept for
                        // directories that were loaded earlier.
                        if (oldDir != null)
                        {
                            oldDir.ChildCount--;
                            _bestandenDao.AddOrUpdate(oldDir);
                        }

                        var newDir = _bestandenDao.GetItemById(newDirectoryId.Value);
                        if(newDir != null)
                        {
                            newDir.ChildCount++;
                            _bestandenDao.AddOrUpdate(newDir);
                        }
                    }

                    return ServiceResult.SuccessResult(updatedFile);
                }

                // Validation errors are thrown rather than returned; the catch below only handles
                // EbCommunicationException, so this exception reaches the caller with the field
                // name and extended message attached.
                if (result.Error != null && result.Error.ParsedErrorType == ErrorType.Validation)
                {
                    throw new EbValidationException(result.Error.Message)
                    {
                        PropertyName = result.Error.PropertyName,
                        ExtendedMessage = result.Error.ExtendedMessage
                    };
                }

                return DefaultErrorResult<ServiceResult<File>>(result);
            }
            catch (EbCommunicationException e)
            {
                return HandleCommunicationException<ServiceResult<File>>(e, "Updating filename failed");
            }
        }

        /// <summary>
        /// Creates a directory on the server, caches it, enforces a single inbox among cached
        /// directories when the new one has the flag, and bumps the cached parent's child count.
        /// </summary>
        public async Task<ServiceResult<Directory>> CreateDirectory(Directory directory, bool setAsMenHInbox)
        {
            try
            {
                SetupFormattedErrors("Map", false);

                var createUpdateDirectory = new CreateUpdateDirectoryDto
                {
                    Naam = directory.Naam,
                    SetAsMenHInbox = setAsMenHInbox,
                    ParentDirectoryId = directory.ParentDirectoryId.GetValueOrDefault()
                };

                var result = await _bestandenClient.CreateDirectory(createUpdateDirectory);
                if (result.Success)
                {
                    var newDirectory = _mapper.Map<Directory>(result);
                    _bestandenDao.AddOrUpdate(newDirectory);

                    // The flag is read from the server's response, not from the setAsMenHInbox
                    // argument, so the cache follows what the server actually stored.
                    if (newDirectory.IsMailEnHerkenInbox)
                    {
                        UpdateMenHStatus(newDirectory.Id);
                    }

                    // The parent count only changes when the parent is cached; an uncached parent
                    // is left to be refreshed by its next GetDirectory.
                    if (newDirectory.ParentDirectoryId.HasValue)
                    {
                        var parent = _bestandenDao.GetItemById(newDirectory.ParentDirectoryId.Value);
                        if (parent != null)
                        {
                            parent.ChildCount++;
                            _bestandenDao.AddOrUpdate(parent);
                        }
                    }

                    return ServiceResult.SuccessResult(newDirectory);
                }

                if (result.Error != null && result.Error.ParsedErrorType == ErrorType.Validation)
                {
                    throw new EbValidationException(result.Error.Message)
                    {
                        PropertyName = result.Error.PropertyName,
                        ExtendedMessage = result.Error.ExtendedMessage
                    };
                }

                return DefaultErrorResult<ServiceResult<Directory>>(result);
            }
            catch (EbCommunicationException e)
            {
                return HandleCommunicationException<ServiceResult<Directory>>(e, "Creating directory failed");
            }
        }

        /// <summary>
        /// Same flow as CreateDirectory but sends the existing Id; parent child counts are not
        /// adjusted even if ParentDirectoryId changed.
        /// </summary>
        public async Task<ServiceResult<Directory>> UpdateDirectory(Directory directory, bool setAsMenHInbox)
        {
            try
            {
                SetupFormattedErrors("Map", false);

                var createUpdateDirectory = new CreateUpdateDirectoryDto
                {
                    Id = directory.Id,
                    Naam = directory.Naam,
                    SetAsMenHInbox = setAsMenHInbox,
                    ParentDirectoryId = directory.ParentDirectoryId.GetValueOrDefault()
                };

                var result = await _bestandenClient.UpdateDirectory(createUpdateDirectory);
                if (result.Success)
                {
                    var updatedDirectory = _mapper.Map<Directory>(result);
                    _bestandenDao.AddOrUpdate(updatedDirectory);

                    if (updatedDirectory.IsMailEnHerkenInbox)
                    {
                        UpdateMenHStatus(updatedDirectory.Id);
                    }

                    return ServiceResult.SuccessResult(updatedDirectory);
                }

                if (result.Error != null && result.Error.ParsedErrorType == ErrorType.Validation)
                {
                    throw new EbValidationException(result.Error.Message)
                    {
                        PropertyName = result.Error.PropertyName,
                        ExtendedMessage = result.Error.ExtendedMessage
                    };
                }

                return DefaultErrorResult<ServiceResult<Directory>>(result);
            }
            catch (EbCommunicationException e)
            {
                return HandleCommunicationException<ServiceResult<Directory>>(e, "Updating directory failed");
            }
        }

        /// <summary>
        /// Deletes on the server first; the cache is cleared only after success, so a failed call
        /// leaves cached entries intact.
        /// </summary>
        public async Task<ServiceResult> DeleteDirectory(int directoryId)
        {
            try
            {
                SetupFormattedErrors("Map", false);

                var result = await _bestandenClient.DeleteDirectory(directoryId);
                if (result.Success)
                {
                    DeleteDirectoryInDao(directoryId);

                    return ServiceResult.SuccessResult();
                }

                if (result.Error != null && result.Error.ParsedErrorType == ErrorType.Validation)
                {
                    throw new EbValidationException(result.Error.Message)
                    {
                        PropertyName = result.Error.PropertyName,
                        ExtendedMessage = result.Error.ExtendedMessage
                    };
                }

                return DefaultErrorResult<ServiceResult>(result);
            }
            catch (EbCommunicationException e)
            {
                return HandleCommunicationException<ServiceResult>(e, "Deleting directory failed");
            }
        }

        /// <summary>
        /// On success only the cached file entry is removed; cached directory child counts are not
        /// changed here.
        /// </summary>
        public async Task<ServiceResult> DeleteFile(int fileId)
        {
            try
            {
                SetupFormattedErrors("Bestand", false);

                var result = await _bestandenClient.DeleteFile(fileId);
                if (result.Success)
                {
                    _fileDao.DeleteItemById(fileId);

                    return ServiceResult.SuccessResult();
                }

                if (result.Error != null && result.Error.ParsedErrorType == ErrorType.Validation)
                {
                    throw new EbValidationException(result.Error.Message)
                    {
                        PropertyName = result.Error.PropertyName,
                        ExtendedMessage = result.Error.ExtendedMessage
                    };
                }

                return DefaultErrorResult<ServiceResult>(result);
            }
            catch (EbCommunicationException e)
            {
                return HandleCommunicationException<ServiceResult>(e, "Deleting file failed");
            }
        }

        /// <summary>
        /// Depth-first removal of a cached directory: child directories are removed recursively,
        /// then its files, then the directory itself. An id missing from the cache ends that
        /// branch, so files under an uncached child directory stay in the file DAO.
        /// </summary>
        private void DeleteDirectoryInDao(int directoryId)
        {
            var directory = _bestandenDao.GetItemById(directoryId);
            if (directory == null)
            {
                return;
            }

            foreach (var childDirectory in directory.Directories)
            {
                DeleteDirectoryInDao(childDirectory.Id);
            }

            foreach (var file in directory.Files)
            {
                _fileDao.DeleteItemById(file.Id);
            }

            _bestandenDao.DeleteItemById(directoryId);
        }

        private void UpdateMenHStatus(int menhDirectoryId)
        {
            // Clears the inbox flag on every cached directory except the given one, so only that
            // directory keeps it among cached entries; each cleared entry is written back
            // individually.
            foreach (var directory in _bestandenDao.GetItems())
            {
                if (directory.Id == menhDirectoryId)
                {
                    continue;
                }

                directory.IsMailEnHerkenInbox = false;
                _bestandenDao.AddOrUpdate(directory);
            }
        }

        /// <summary>
        /// Each call reads and deserializes the stored list again; nothing is held in memory
        /// between calls.
        /// </summary>
        public bool V1FilesAvailable()
        {
            var v1FilesResult = GetV1Files();
            return v1FilesResult.Success && v1FilesResult.Result.Any();
        }

        /// <summary>
        /// Distinguishes two failures: "V1FilesNotFound" when the stored value is empty, whitespace
        /// or exactly "[]", and "V1FilesError" when parsing fails or every stored entry already has
        /// UploadedOn set.
        /// </summary>
        public ServiceResult<IList<V1File>> GetV1Files()
        {
            var json = _preferences.Get("Scans", "");
            if (string.IsNullOrWhiteSpace(json) || json == "[]")
            {
                return new ServiceResult<IList<V1File>>
                {
                    Error = ServiceErrorType.Generic,
                    ErrorMessage = _textSource.GetText("V1FilesNotFound"),
                };
            }

            var v1Files = ReadV1Files();

            if (v1Files.Any())
            {
                return ServiceResult.SuccessResult(v1Files);
            }

            return new ServiceResult<IList<V1File>>
                {Error = ServiceErrorType.Generic, ErrorMessage = _textSource.GetText("V1FilesError")};
        }

        /// <summary>
        /// Returns only entries without UploadedOn. On a JSON parse error the error is logged and
        /// an empty list is returned; other exception types are not caught.
        /// </summary>
        private IList<V1File> ReadV1Files()
        {
            try
            {
                var json = _preferences.Get("Scans", "");
                if (string.IsNullOrWhiteSpace(json))
                {
                    return new List<V1File>();
                }

                return JsonConvert.DeserializeObject<IList<V1File>>(json).Where(x => !x.UploadedOn.HasValue).ToList();
            }
            catch (Exception e) when (e is JsonSerializationException || e is JsonReaderException)
            {
                _logService.Error(this, "V1 - Getting files failed", e);
            }

            return new List<V1File>();
        }

        /// <summary>
        /// Replaces the whole stored list; callers must pass every entry they want to keep.
        /// </summary>
        private void SetV1Files(IList<V1File> v1Files)
        {
            _preferences.Set("Scans", JsonConvert.SerializeObject(v1Files));
        }

        /// <summary>
        /// Uploads a V1 scan under its display name plus the extension of its stored path, for
        /// example DisplayName "Scan 1" with path ending "a.jpg" uploads as "Scan 1.jpg"; the scan
        /// is removed only after a successful upload.
        /// </summary>
        public async Task<ServiceResult<File>> UploadV1File(V1File v1File, bool scan)
        {
            if (!System.IO.File.Exists(v1File.FullPath))
            {
                return new ServiceResult<File>
                {
                    Error = ServiceErrorType.Generic,
                    ErrorMessage = _textSource.GetText("FileNotFound"),
                };
            }

            var data = Convert.ToBase64String(System.IO.File.ReadAllBytes(v1File.FullPath));
            var fileExtension = Path.GetExtension(v1File.FullPath);
            var fileName = v1File.DisplayName + fileExtension;

            // No directory id is passed, so the upload goes without a target directory.
            var result = await ExecuteUploadFile(fileName, data, scan);
            if (result.Success)
            {
                DeleteV1File(v1File);
            }

            return result;
        }

        /// <summary>
        /// Deletes the scan file from disk if present, then rewrites the stored list without it.
        /// The list is re-read through ReadV1Files, so entries with UploadedOn set are also left
        /// out of the rewritten list.
        /// </summary>
        public ServiceResult DeleteV1File(V1File v1File)
        {
            try
            {
                if (System.IO.File.Exists(v1File.FullPath))
                {
                    System.IO.File.Delete(v1File.FullPath);
                }

                var v1Files = ReadV1Files();
                // Matching is by FileName, so every entry sharing that name is removed.
                v1Files = v1Files.Where(x => x.FileName != v1File.FileName).ToList();
                SetV1Files(v1Files);
                return ServiceResult.SuccessResult();
            }
            catch (Exception e)
            {
                _logService.Error(this, "V1 - Deleting file failed", e);
                return DefaultErrorResult();
            }
        }

        /// <summary>
        /// Returns the whole file as a base64 string; any exception is logged and turned into the
        /// localized "DocumentFailedToLoadError" result.
        /// </summary>
        public ServiceResult<string> GetV1ImageData(string filePath)
        {
            try
            {
                return ServiceResult.SuccessResult(Convert.ToBase64String(System.IO.File.ReadAllBytes(filePath)));
            }
            catch (Exception e)
            {
                _logService.Error(this, "V1 - Reading File failed", e);
            }

            return new ServiceResult<string>
                {Error = ServiceErrorType.Generic, ErrorMessage = _textSource.GetText("DocumentFailedToLoadError")};
        }
    }
}
