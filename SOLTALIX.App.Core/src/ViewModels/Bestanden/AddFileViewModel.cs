/*
 * Lets the user name and upload one or more picked, scanned, photographed or shared files into a
 * directory, then closes and reports the result. Prepare stores the navigation parameter and
 * builds the form fields, and Initialize then turns the stored FileResult into the Files list;
 * that order is required because Initialize reads what Prepare saved. Save either merges every
 * file into one PDF and uploads it, or uploads each file on its own. Files that fail to upload
 * stay in Files, so saving again retries only those. A fully successful upload closes the view and
 * shows a snackbar whose optional action receives the new file ids.
 */
using SOLTALIX.App.Core.Attributes;
using SOLTALIX.App.Core.Constants;
using SOLTALIX.App.Core.ZaldelixPermissions;
using SOLTALIX.App.Core.Extensions;
using SOLTALIX.App.Core.Forms;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Core.Plugins;
using SOLTALIX.App.Core.Presentation.Interfaces;
using SOLTALIX.App.Core.Services;
using SOLTALIX.App.Core.Services.BaseTypes;
using SOLTALIX.App.Core.ViewModels.BaseTypes;
using SOLTALIX.App.Core.Wrappers.Interfaces;
using MvvmCross.Localization;
using MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace SOLTALIX.App.Core.ViewModels.Bestanden
{
    [PermissionRequired(PermissionKey.DigitaalArchief, PermissionType.Create)]
    [TextResource]
    public class AddFileViewModel : BaseFormViewModel<Models.File>, IMvxViewModel<AddFileViewModel.Parameter>
    {
        /// <summary>
        /// Navigation input consumed by Prepare; FileResult is only read later, in Initialize.
        /// </summary>
        public class Parameter
        {
            public AddFileMode Mode { get; set; }
            public FileResult FileResult { get; set; }
            public int? DirectoryId { get; set; }
            public OnSnackbarShowClickedDelegate OnSnackbarShowClicked { get; set; }
        }

        /// <summary>
        /// The two External values are treated alike by IsExternalRequest; Initialize then picks
        /// between them by checking whether the first shared path is an image.
        /// </summary>
        public enum AddFileMode
        {
            Camera,
            Scan,
            Gallery,
            Document,
            ExternalDocument,
            ExternalImage,    
        }

        /// <summary>
        /// Called from the snackbar action with the ids of the uploaded files, so the caller can
        /// show them.
        /// </summary>
        public delegate Task OnSnackbarShowClickedDelegate(IEnumerable<int> fileIds);

        private const int FileNameMaxLength = 196;

        private readonly IBestandenPresentation _bestandenPresentation;
        private readonly IPhotoProvider _photoProvider;
        private readonly ISnackbar _snackbar;
        private readonly IPreferences _preferences;
        private readonly IPdfBuilder _pdfBuilder;
        private int? _directoryId;
        private OnSnackbarShowClickedDelegate _onSnackbarShowClicked;
        private FormField<string> _fileNameField;
        private bool _selectedFileIsPhoto;
        private bool _selectedFileIsPdf;
        private AddFileMode _mode;
        private FileResult _fileResult;
        private IList<FileResultFile> _files;

        /// <summary>
        /// Camera and Gallery share one title, and Document plus both external modes fall to the
        /// default. Mode can change inside Initialize without notifying, so Initialize raises a
        /// change for Title at its end.
        /// </summary>
        public string Title => Mode switch
        {
            AddFileMode.Scan => TextSource.GetText("TitleScan"),
            AddFileMode.Camera => TextSource.GetText("TitleImage"),
            AddFileMode.Gallery => TextSource.GetText("TitleImage"),
            _ => TextSource.GetText("TitleDocument"),
        };

        public IList<FileResultFile> Files
        {
            get => _files;
            // FilePath, OriginalFileName, HasMultipleFiles and FileSelected are all computed from
            // Files, so each assignment notifies them too.
            set
            {
                SetProperty(ref _files, value);
                RaisePropertyChanged(nameof(FileSelected));
                RaisePropertyChanged(nameof(FilePath));
                RaisePropertyChanged(nameof(OriginalFileName));
                RaisePropertyChanged(nameof(HasMultipleFiles));
            }
        }

        public string FilePath => Files?.FirstOrDefault()?.Path;
        /// <summary>
        /// Falls back to the name part of the path when the entry has no FileName, e.g.
        /// "/tmp/x/b.jpg" gives "b.jpg"; stays null when there is no path.
        /// </summary>
        public string OriginalFileName => Files?.FirstOrDefault()?.FileName ?? (FilePath == null ? null : Path.GetFileName(FilePath));
        public bool HasMultipleFiles => Files?.Count > 1;
        public bool FileSelected => (Files?.Count ?? 0) > 0;

        public FormField<string> FileNameField
        {
            get => _fileNameField;
            set
            {
                SetProperty(ref _fileNameField, value);
            }
        }

        public FormField<bool> SaveAsPdfField { get; set; }
        public FormField<bool> ScanFileField { get; set; }

        public AddFileMode Mode
        {
            get => _mode;
            set { _mode = value; }
        }

        public bool SelectedFileIsPhoto
        {
            get => _selectedFileIsPhoto;
            set
            {
                SetProperty(ref _selectedFileIsPhoto, value);
                RaisePropertyChanged(nameof(SelectedFileIsNotPhotoAndNotPdf));
            }
        }

        public bool SelectedFileIsPdf
        {
            get => _selectedFileIsPdf;
            set
            {
                SetProperty(ref _selectedFileIsPdf, value);
                RaisePropertyChanged(nameof(SelectedFileIsNotPhotoAndNotPdf));
            }
        }

        /// <summary>
        /// True whenever multiple files are selected, because ProcessFile sets both flags to false
        /// in that case.
        /// </summary>
        public bool SelectedFileIsNotPhotoAndNotPdf => !SelectedFileIsPdf && !SelectedFileIsPhoto;

        /// <summary>
        /// Completed with null by ViewDestroy when the view finishes, so whoever awaits it resumes.
        /// </summary>
        public TaskCompletionSource<object> CloseCompletionSource { get; set; }
        public IMvxLanguageBinder BestandenTextSource => new MvxLanguageBinder("SOLTALIX.App", "Bestanden");
        protected override string AnalyticsEventForm => AnalyticsEvents.Bestanden.Created;
        protected override bool CanAskForUserFeedback => true;
        public bool IsExternalRequest => Mode == AddFileMode.ExternalDocument || Mode == AddFileMode.ExternalImage;

        public AddFileViewModel(IBestandenPresentation bestandenPresentation, IPhotoProvider photoProvider, ISnackbar snackbar, IPreferences preferences, IPdfBuilder pdfBuilder)
        {
            _bestandenPresentation = bestandenPresentation;
            _photoProvider = photoProvider;
            _snackbar = snackbar;
            _preferences = preferences;
            _pdfBuilder = pdfBuilder;
        }

        /// <summary>
        /// The file name is capped both by MaxLength and by a validator checked in Save. The suffix
        /// and extension are appended after validation.
        /// </summary>
        public void Prepare(Parameter parameter)
        {
            _directoryId = parameter.DirectoryId;
            _onSnackbarShowClicked = parameter.OnSnackbarShowClicked;
            Mode = parameter.Mode;

            FileNameField = new StringFormField
            {
                PropertyName = nameof(Dto.UploadFileRequest.FileName),
                Label = TextSource.GetText("Filename"),
                MaxLength = FileNameMaxLength,
                Validators = new List<FormFieldValidator<string>>
                {
                    FormFieldValidator.MaxStringLengthValidator(FileNameMaxLength)
                },
            };

            SaveAsPdfField = new FormField<bool>()
            {
                Label = TextSource.GetText("SaveScanAsPdf"),
                PropertyName = nameof(SaveAsPdfField),
                OnValueChanged = SaveAsPdfChanged
            };

            ScanFileField = new FormField<bool>()
            {
                Label = TextSource.GetText("Herkennen"),
                PropertyName = nameof(ScanFileField),
            };

            // Starts from the stored preference and falls back to false when nothing is stored.
            // Its value is sent with every upload.
            ScanFileField.FormValue = _preferences.Get(PreferenceConstants.ScanEnabled, false);

            _fileResult = parameter.FileResult;
        }

        /// <summary>
        /// With several files uploaded separately, each name gets a "-n" suffix, so the label tells
        /// the user the entered text is only the start of each name. A single file, or a merged
        /// PDF, uses the text as the whole name.
        /// </summary>
        private void SaveAsPdfChanged()
        {
            if (SaveAsPdfField.FormValue || !HasMultipleFiles)
            {
                FileNameField.Label = TextSource.GetText("Filename");
            }
            else
            {
                FileNameField.Label = TextSource.GetText("FilenameStartsWith");
            }
        }

        public override async Task Initialize()
        {
            if (IsExternalRequest)
            {
                string path = _fileResult.Files.First().Path;
                
                // Shared images are resized first and go through the normal result handling. Other
                // shared files are used as given and are never marked as PDF or photo.
                if (_photoProvider.IsImage(path))
                {
                    Mode = AddFileMode.ExternalImage;
                    FileResult result = await _photoProvider.ResizeImage(path);

                    await HandleFileResult(result);                    
                }
                else
                {
                    Mode = AddFileMode.ExternalDocument;
                    Files = _fileResult.Files;
                    SelectedFileIsPhoto = false;                    
                }
            }
            else
            {
                await HandleFileResult(_fileResult);
            }
            
            await RaisePropertyChanged(nameof(Title));
        }

        /// <summary>
        /// Only an Error failure shows an alert, after a one-second delay. Any other unsuccessful
        /// reason leaves the view unchanged.
        /// </summary>
        private async Task HandleFileResult(FileResult result)
        {
            if (result.Success)
            {
                ProcessFile(result);
                SaveAsPdfChanged();
            }
            else if (result.Reason == FileResult.FailureReason.Error)
            {
                await Task.Delay(1000);
                UserDialogs.Alert(result.ErrorMessage, TextSource.GetText("ErrorTitle"));
            }
        }

        /// <summary>
        /// Removes the previous selection's files from disk before taking the new ones, and clears
        /// any typed name. On the first call Files is still null, so nothing is deleted.
        /// </summary>
        private void ProcessFile(FileResult fileResult)
        {

            DeleteFilesIfExists();
            Files = fileResult.Files;
            FileNameField.FormValue = string.Empty;
            SelectedFileIsPdf = !HasMultipleFiles && IsPdf(FilePath);
            SelectedFileIsPhoto = !HasMultipleFiles && _photoProvider.IsImage(FilePath);
        }

        /// <summary>
        /// The PDF merge is used only for several files with the toggle on. A single file always
        /// goes through the separate-upload path, whatever the toggle says.
        /// </summary>
        protected override async Task Save()
        {
            if (FilePath == null)
            {
                UserDialogs.Alert(TextSource.GetText("ValidationNoFile"));
                return;
            }

            if (await FileNameField.Validate() == false)
            {
                return;
            }

            if (HasMultipleFiles && SaveAsPdfField.FormValue)
            {
                await UploadAsPdf();
            }
            else
            {
                await UploadSeperateFiles();
            }
        }

        private async Task UploadAsPdf()
        {
            await UserDialogs.ShowDefaultLoading();            
            List<string> paths = Files.Select(f => f.Path).ToList();
            // The merged PDF's own name is passed with isImage false. A typed name therefore gets
            // the ".pdf" extension of pdfPath, while an empty field keeps the generated file name.
            string pdfPath = await _pdfBuilder.CreatePdfAsync(paths);
            string fileName = Path.GetFileName(pdfPath);
            string fileNameWithExtension = GetFileNameWithExtension(fileName, pdfPath, false);
            var uploadResult = await _bestandenPresentation.UploadFile(fileNameWithExtension, pdfPath, ScanFileField.FormValue, _directoryId);
            UserDialogs.HideLoading();

            if (uploadResult.Success)
            {
                TrackFileAddedEvent();
                await CloseWithSuccess(new[] { uploadResult.Result.Id });
                await AskForFeedbackIfNeeded();
            }
            else
            {
                await UserDialogs.AlertAsync(uploadResult.ErrorMessage, TextSource.GetText("ErrorTitle"));
            }
        }

        /// <summary>
        /// Each file is uploaded in turn while a progress dialog shows "n / total". Ids are
        /// collected only for the uploads that succeed.
        /// </summary>
        private async Task UploadSeperateFiles()
        {
            var notUploaded = new List<FileResultFile>();
            var errorMessages = new List<string>();
            var uploadedFileIds = new List<int>(Files.Count);

            var dialog = UserDialogs.Progress($"0 / {Files.Count} uploaden");
            for (var index = 0; index < Files.Count; index++)
            {                
                dialog.Title = $"{index + 1} / {Files.Count} uploaden";
                FileResultFile file = Files[index];
                // Example: with three files and the name "bon", the second file gets the suffix
                // "-2", giving "bon-2.jpg" for an image. A single file gets no suffix.
                string suffix = HasMultipleFiles ? $"-{index + 1}" : null;
                string fileNameWithExtension = GetFileNameWithExtension(file.FileName, file.Path, file.IsImage, suffix);
                if (Constants.Endpoints.CurrentEnvironment.Environment == Constants.Models.EnvironmentType.Development && index == 0 && HasMultipleFiles)
                {                    
                    //Om te testen of fout afhandeling goed gaat in dev de eerste keer dat de upload door gaat een fout teruggeven.
                    //De tweede keer uploaden met een andere bestandsnaam en opnieuw proberen krijgt een timeout exception wat niet makkelijk te simuleren is.
                    notUploaded.Add(file);
                    // Two messages are added for one file, so the multi-file alert lists both
                    // lines under that failure.
                    errorMessages.Add("test fout 1");
                    errorMessages.Add("In dev omgeving gaat de eerste foto altijd fout om de fout afhandeling te testen. Bij opnieuw proberen lukt de upload wel.");
                }
                else
                {
                    var uploadResult = await _bestandenPresentation.UploadFile(fileNameWithExtension, file.Path, ScanFileField.FormValue, _directoryId);                    

                    if (!uploadResult.Success)
                    {
                        notUploaded.Add(file);
                        errorMessages.Add(uploadResult.ErrorMessage);
                    }
                    else
                    {
                        uploadedFileIds.Add(uploadResult.Result.Id);
                    }
                }
            }
            dialog.Dispose();
            
            if (notUploaded.Any() == false)
            {
                TrackFileAddedEvent();
                await CloseWithSuccess(uploadedFileIds);
                await AskForFeedbackIfNeeded();
            }
            else
            {
                // For several files the alert starts with "x of y failed" and adds one line per
                // collected message. For a single file it shows only the first message.
                if (HasMultipleFiles)
                {
                    string errorMessage = $"{notUploaded.Count} van {Files.Count} scans zijn niet geüpload";

                    foreach (string error in errorMessages)
                    {
                        errorMessage += $"\n- {error}";
                    }
                    
                    await UserDialogs.AlertAsync(errorMessage, TextSource.GetText("ErrorTitle"));
                }
                else
                {                    
                    await UserDialogs.AlertAsync(errorMessages.FirstOrDefault(), TextSource.GetText("ErrorTitle"));
                }
                
                // Keeping only the failed files makes the next Save retry just those. The suffix
                // numbers then come from positions in the shorter list, and a single remaining
                // file gets no suffix.
                Files = notUploaded;
            }
        }

        /// <summary>
        /// With an empty name field, the given fileName is returned unchanged. Otherwise the typed
        /// text plus the optional suffix is used, ending in ".jpg" for images and in the path's
        /// extension otherwise. Example: "bon", suffix "-1" and "/a/x.png" with isImage false give
        /// "bon-1.png".
        /// </summary>
        private string GetFileNameWithExtension(string fileName, string path, bool isImage, string suffix = null)
        {
            string extension = Path.GetExtension(path);
            
            if (!string.IsNullOrEmpty(FileNameField.FormValue))
            {
                string newFileName = FileNameField.FormValue;
                if (!string.IsNullOrEmpty(suffix))
                {
                    newFileName += suffix;
                }

                if (isImage)
                {
                    fileName = newFileName + ".jpg";
                }
                else
                {
                    fileName = newFileName + extension;
                }
            }

            return fileName;
        }

        private void TrackFileAddedEvent()
        {
            // Maps the final Mode, after Initialize may have changed it, to the source label sent
            // with the event.
            string selectedFileFromString = Mode switch
            {
                AddFileMode.Document => "Document",
                AddFileMode.Gallery => "Gallery",
                AddFileMode.ExternalDocument => "SharedDocument",
                AddFileMode.ExternalImage => "SharedPhoto",
                AddFileMode.Camera => "Camera",
                AddFileMode.Scan => "CameraScanner",
                _ => "Other",
            };

            // Records only whether a name was typed, never the name itself. The scan flag is sent
            // as the bool's string form.
            AnalyticsService.TrackEvent(AnalyticsEvents.Bestanden.Created,
                new Dictionary<string, string>
                {
                    {"SelectedFileFrom", selectedFileFromString},
                    {FileNameField.PropertyName, FileNameField.HasValue ? "HasValue" : "NoValue"},
                    {"ScanFile", ScanFileField.FormValue.ToString()}
                }
            );
        }

        public override Task Close()
        {
            return NavigationService.Close(this);
        }
        /// <summary>
        /// The view is closed before the snackbar is shown. One id selects the single-item message,
        /// so a merged PDF upload always uses it.
        /// </summary>
        public async Task CloseWithSuccess(IEnumerable<int> fileIds)
        {
            await NavigationService.Close(this);
            bool isSingleFile = fileIds.Count() == 1;
            string successMessage = isSingleFile ? BestandenTextSource.GetText("UploadSuccessSingle") : BestandenTextSource.GetText("UploadSuccessMulti");

            _snackbar.ShowSnackbar(
                successMessage,
                SnackbarDuration.Long,
                _onSnackbarShowClicked == null ? null : SharedTextSource.GetText("Show"),
                _onSnackbarShowClicked == null ? null : async () => { await _onSnackbarShowClicked.Invoke(fileIds); });
        }
        
        public override void ViewDestroy(bool viewFinishing = true)
        {
            base.ViewDestroy(viewFinishing);
            
            // Completes the source only once and only when the view is finishing, since SetResult
            // on an already completed source would throw.
            if (CloseCompletionSource?.Task?.IsCompleted == false && viewFinishing)
            {
                CloseCompletionSource.SetResult(null);
            }
        }

        /// <summary>
        /// Deletes each listed path that still exists on disk and then clears the list, which also
        /// notifies the derived properties.
        /// </summary>
        private void DeleteFilesIfExists()
        {
            if (Files != null)
            {
                foreach (FileResultFile file in Files)
                {
                    if (System.IO.File.Exists(file.Path))
                    {
                        System.IO.File.Delete(file.Path);
                    }
                }

                Files = null;
            }
        }

        /// <summary>
        /// Compares lower-cased, so ".PDF" also counts as PDF.
        /// </summary>
        private bool IsPdf(string path) => Path.GetExtension(path).ToLower() == ".pdf";

        /// <summary>
        /// Save is overridden and does all the uploading itself. These base hooks report no save
        /// and no saved model.
        /// </summary>
        protected override Task<bool> PrepareSave()
        {
            return Task.FromResult(false);
        }

        protected override Task<(bool success, Models.File result)> SaveCreate()
        {
            return Task.FromResult<(bool Success, Models.File SavedModel)>((false, null));
        }

        protected override Task<(bool success, Models.File result)> SaveEdit()
        {
            return Task.FromResult<(bool Success, Models.File SavedModel)>((false, null));
        }

        /// <summary>
        /// Only the file name field is part of the form. The PDF and scan toggles are read directly
        /// in Save and the upload methods.
        /// </summary>
        protected override Forms.Form GetForm()
        {
            return new Forms.Form
            {
                {"Bestandsnaam", FileNameField},
            };
        }
    }
}
