/*
 * Edits the display name of one file. Prepare loads the file's current DisplayName into a single
 * validated form field, and SaveCommand sends the new name to the presentation layer. On success
 * the screen closes and the updated file goes to the caller's completion action. A server-side
 * validation error is shown on the field when it names that field, and as an alert otherwise.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using SOLTALIX.App.Core.Exceptions;
using SOLTALIX.App.Core.Extensions;
using SOLTALIX.App.Core.Forms;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Presentation.Interfaces;
using SOLTALIX.App.Core.Services.BaseTypes;
using SOLTALIX.App.Core.ViewModels.BaseTypes;
using MvvmCross.Commands;
using MvvmCross.Localization;

namespace SOLTALIX.App.Core.ViewModels.Bestanden
{
    public class FileFormViewModel : BaseViewModel<FileFormViewModel.Parameter>
    {
        private readonly IBestandenPresentation _presentation;
        private Action<Core.Models.File> _onCompletionAction;
        private FormField<string> _fileNameFormField;
        private Core.Models.File _file;

        public IMvxAsyncCommand SaveCommand { get; private set; }

        public IMvxLanguageBinder BestandenTextSource => new MvxLanguageBinder("SOLTALIX.App", "Bestanden");
        /// <summary>
        /// Joins the FileName text with the lowercased shared Edit text.
        /// </summary>
        public string Title => $"{BestandenTextSource.GetText("FileName")} {SharedTextSource.GetText("Edit").ToLower()}";
        public FormField<string> FileNameFormField
        {
            get => _fileNameFormField;
            set => SetProperty(ref _fileNameFormField, value);
        }

        public FileFormViewModel(IBestandenPresentation presentation)
        {
            _presentation = presentation;

            SaveCommand = new MvxAsyncCommand(async () => await Save());

            // PropertyName matches the property that EbValidationException reports, and Save uses
            // it to route server errors to this field. Empty names and names longer than 50
            // characters are rejected locally.
            FileNameFormField = new FormField<string>()
            {
                PropertyName = "Naam",
                Label = BestandenTextSource.GetText("FileName"),
                Validators = new List<FormFieldValidator<string>>
                {
                    FormFieldValidator.MaxStringLengthValidator(50),
                    FormFieldValidator.EmptyStringValidator()
                }
            };
        }

        public override void Prepare(Parameter parameter)
        {
            _onCompletionAction = parameter.OnCompletionAction;
            _file = parameter.File;
            FileNameFormField.FormValue = _file.DisplayName;
        }
        private async Task Save()
        {

            // When local validation fails, the field switches to live validation and nothing is
            // sent.
            if (!await FileNameFormField.Validate())
            {
                FileNameFormField.LiveValidation = true;
                return;
            }

            try
            {
                await UserDialogs.ShowDefaultLoading();

                // Passes the new name, with null for the argument that ExecuteMoveFile in
                // FileViewModel fills with a directory Id.
                var response = await _presentation.UpdateFile(_file, FileNameFormField.FormValue, null);

                ShowErrorResultIfUnsuccessful(response);

                if (response.Success)
                {
                    UserDialogs.HideLoading();
                    // The screen closes before the callback runs. The callback receives the file
                    // returned by the server, not the local copy.
                    await NavigationService.Close(this);
                    _onCompletionAction?.Invoke(response.Result);
                }
            }
            catch (EbValidationException ex)
            {
                if (ex.PropertyName == FileNameFormField.PropertyName)
                {
                    FileNameFormField.AddError(ex.Message);
                }
                else
                {
                    UserDialogs.Alert(ex.Message);
                }
            }
            finally
            {
                // Covers the failure and exception paths; on success the loading dialog was
                // already hidden before closing.
                UserDialogs.HideLoading();
            }
        }

        public class Parameter
        {
            public Core.Models.File File { get; set; }
            public Action<Core.Models.File> OnCompletionAction { get; set; }
        }
    }
}
