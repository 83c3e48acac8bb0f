/*
 * Runs the screen that emails one invoice. Prepare stores the invoice id, the completion callback
 * and the FromAdd flag, builds the form and fills in the recipient. Initialize must run after
 * Prepare because it uses the form: it loads the template picker and prefills the form from the
 * last sent invoice email. Choosing a template loads the subject, cc, bcc and body for this
 * invoice and template. On save, the form is validated, the email is sent through the presentation
 * layer, the screen closes and the callback is told whether the send succeeded.
 */
using SOLTALIX.App.Core.Constants;
using SOLTALIX.App.Core.ZaldelixPermissions;
using SOLTALIX.App.Core.Forms;
using SOLTALIX.App.Core.Forms.Helpers;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Core.Models.View;
using SOLTALIX.App.Core.Presentation.BaseTypes;
using SOLTALIX.App.Core.Presentation.Interfaces;
using SOLTALIX.App.Core.Services.BaseTypes;
using SOLTALIX.App.Core.Services.Interfaces;
using SOLTALIX.App.Core.UserAnalytics.Interfaces;
using SOLTALIX.App.Core.ViewModels.BaseTypes;
using SOLTALIX.App.Core.ViewModels.Relaties;
using SOLTALIX.App.Core.ViewModels.Utility;
using MvvmCross.Commands;
using MvvmCross.Localization;
using MvvmCross.ViewModels;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace SOLTALIX.App.Core.ViewModels.Facturen
{
    public class EmailFactuurViewModel : BaseFormViewModel<Factuur>,
        IMvxViewModel<EmailFactuurViewModel.Parameter>
    {
        /// <summary>
        /// Navigation input. FactuurId identifies the invoice to send, and ToEmailAddress pre-fills
        /// the recipient. FromAdd is passed unchanged to the presentation's SendEmail.
        /// </summary>
        public class Parameter
        {
            public int FactuurId { get; set; }

            public string ToEmailAddress { get; set; }

            /// <summary>
            /// This may be null, because every call site invokes it with ?.
            /// </summary>
            public OnEmailFactuurCompletedDelegate OnCompletionAction { get; set; }

            public bool FromAdd { get; set; }
        }

        /// <summary>
        /// Called with (true, updated invoice) after a successful send, or (false, null) when Close
        /// runs.
        /// </summary>
        public delegate void OnEmailFactuurCompletedDelegate(bool success, Factuur updatedFactuur);

        private int _factuurId;
        private OnEmailFactuurCompletedDelegate _onCompleteAction;
        private bool _fromAdd;
        private readonly IPickerItemService _pickerItemService;
        private readonly IUserService _userService;
        private readonly IFacturenService _facturenService;
        private readonly IFacturenPresentation _presentation;

        public EmailFactuurForm Form { get; private set; }

        public override IMvxLanguageBinder TextSource => new MvxLanguageBinder("SOLTALIX.App", "Facturen");

        protected override string AnalyticsEventForm => AnalyticsEvents.Facturen.SendEmail;

        protected override bool CanAskForUserFeedback => true;

        public EmailFactuurViewModel(
            IPickerItemService pickerItemService,
            IUserService userService,
            IFacturenService facturenService,
            IFacturenPresentation presentation)
        {
            _pickerItemService = pickerItemService;
            _userService = userService;
            _facturenService = facturenService;
            _presentation = presentation;
        }

        /// <summary>
        /// CreateForm must run before the recipient is assigned, because it replaces every field
        /// with a new instance.
        /// </summary>
        public void Prepare(Parameter parameter)
        {
            _factuurId = parameter.FactuurId;
            _onCompleteAction = parameter.OnCompletionAction;
            _fromAdd = parameter.FromAdd;

            CreateForm();

            Form.AanEmail.FormValue = parameter.ToEmailAddress;
        }

        /// <summary>
        /// The picker items are refreshed before the last email is applied, so that SetSelectedById
        /// can find the saved template among them.
        /// </summary>
        public override async Task Initialize()
        {
            await base.Initialize();

            await Form.EmailSjabloon.RefreshPickerItems(true);

            // The picker, the sender fields, the UBL flag and the body are overwritten with this
            // result, or with the user's defaults.
            EmailFactuur lastFactuurEmail = _facturenService.GetLastFactuurEmail();
            Form.UpdateFormWithLastEmail(lastFactuurEmail, _userService.LoggedInUser);
        }

        /// <summary>
        /// Returning false stops the save. After a failed validation the form switches to live
        /// validation and scrolls to the first invalid field.
        /// </summary>
        protected override async Task<bool> PrepareSave()
        {
            if (!await Form.Validate())
            {
                Form.SetLiveValidation(true);
                ScrollToFirstError();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Sending counts as the create action. Analytics are tracked only when the send succeeds.
        /// On failure the error is shown and (false, null) is returned.
        /// </summary>
        protected override async Task<(bool success, Factuur result)> SaveCreate()
        {
            EmailFactuur emailFactuur = Form.GetModel(_factuurId);

            ServiceResult<Factuur> result = await _presentation.SendEmail(emailFactuur, _fromAdd);
            if (result.Success)
            {
                AnalyticsService.TrackSaveForm(Form, AnalyticsEvents.Facturen.SendEmail, IAnalyticsService.FormSaveAction.Create);
                return (true, result.Result);
            }
            else
            {
                ShowErrorResultIfUnsuccessful(result);
                return (false, null);
            }
        }

        /// <summary>
        /// Edit is not supported for this screen. Only the create path sends email.
        /// </summary>
        protected override Task<(bool success, Factuur result)> SaveEdit()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The screen is closed first, then the callback receives success and the invoice returned
        /// by SendEmail.
        /// </summary>
        protected override async Task OnSaveCompleted(Factuur result)
        {
            await NavigationService.Close(this);
            _onCompleteAction?.Invoke(true, result);
        }

        /// <summary>
        /// Reports a non-successful outcome to the callback after the base close finishes.
        /// </summary>
        public override async Task Close()
        {
            await base.Close();
            _onCompleteAction?.Invoke(false, null);
        }

        /// <summary>
        /// Builds every field with its label, property name and validators. The property name must
        /// match the form property, because the form stores fields by that name.
        /// </summary>
        private void CreateForm()
        {
            Form = new EmailFactuurForm();

            // Picking a template triggers OnSjabloonChanged, and refreshing the picker calls
            // GetFactuurEmailSjablonen.
            Form.EmailSjabloon = new PickerFormField()
            {
                Label = TextSource.GetText("EmailSjabloon"),
                PropertyName = nameof(EmailFactuurForm.EmailSjabloon),
                PickerItemType = Constants.Enums.PickerItemType.EmailFactuurSjablonen,
                Refreshable = true,
                RefreshPickerItemsFunc = GetFactuurEmailSjablonen,
                OnValueChanged = async () => await OnSjabloonChanged()
            };

            Form.VanNaam = new FormField<string>()
            {
                Label = TextSource.GetText("VanNaam"),
                PropertyName = nameof(EmailFactuurForm.VanNaam),
                Validators = new List<FormFieldValidator<string>>
                {
                    FormFieldValidator.EmptyStringValidator()
                }
            };

            // The sender address is required and length-limited. Its email validator gets false,
            // unlike the validators on the recipient fields.
            Form.VanEmail = new FormField<string>()
            {
                Label = TextSource.GetText("VanEmail"),
                PropertyName = nameof(EmailFactuurForm.VanEmail),
                Validators = new List<FormFieldValidator<string>>
                {
                    FormFieldValidator.EmptyStringValidator(),
                    FormFieldValidator.MaxStringLengthValidator(EmailFactuurForm.EmailMaxLength),
                    FormFieldValidator.EmailValidator(false),
                }
            };

            Form.AanEmail = new FormField<string>()
            {
                Label = TextSource.GetText("AanEmail"),
                PropertyName = nameof(EmailFactuurForm.AanEmail),
                Validators = new List<FormFieldValidator<string>>
                {
                    FormFieldValidator.EmptyStringValidator(),
                    FormFieldValidator.MaxStringLengthValidator(EmailFactuurForm.EmailMaxLength),
                    FormFieldValidator.EmailValidator(),
                }
            };

            // Cc and bcc have no empty-string validator, so they may be left blank.
            Form.CcEmail = new FormField<string>()
            {
                Label = TextSource.GetText("CcEmail"),
                PropertyName = nameof(EmailFactuurForm.CcEmail),
                Validators = new List<FormFieldValidator<string>>
                {
                    FormFieldValidator.MaxStringLengthValidator(EmailFactuurForm.EmailMaxLength),
                    FormFieldValidator.EmailValidator()
                }
            };

            Form.BccEmail = new FormField<string>()
            {
                Label = TextSource.GetText("BccEmail"),
                PropertyName = nameof(EmailFactuurForm.BccEmail),
                Validators = new List<FormFieldValidator<string>>
                {
                    FormFieldValidator.MaxStringLengthValidator(EmailFactuurForm.EmailMaxLength),
                    FormFieldValidator.EmailValidator()
                }
            };

            Form.Subject = new FormField<string>()
            {
                Label = TextSource.GetText("Subject"),
                PropertyName = nameof(EmailFactuurForm.Subject),
                Validators = new List<FormFieldValidator<string>>
                {
                    FormFieldValidator.EmptyStringValidator(),
                    FormFieldValidator.MaxStringLengthValidator(EmailFactuurForm.SubjecMaxLength)
                }
            };

            // The UBL flag has no validators.
            Form.FactuurUbl = new FormField<bool>()
            {
                Label = TextSource.GetText("SendUbl"),
                PropertyName = nameof(EmailFactuurForm.FactuurUbl)
            };

            // The body uses StringFormField and is required, with a 100000-character limit.
            Form.Body = new StringFormField()
            {
                Label = SharedTextSource.GetText("Bericht"),
                PropertyName = nameof(EmailFactuurForm.Body),
                Validators = new List<FormFieldValidator<string>>
                {
                    FormFieldValidator.EmptyStringValidator(),
                    FormFieldValidator.MaxStringLengthValidator(100000)
                }
            };
        }

        /// <summary>
        /// Does nothing when no template is selected or its Id is not an integer. When the service
        /// call fails, the error is shown and the fields are left unchanged. For example, Id "7"
        /// loads the mail data for (_factuurId, 7).
        /// </summary>
        private async Task OnSjabloonChanged()
        {
            if (int.TryParse(Form.EmailSjabloon.FormValue?.Id, out int templateId))
            {
                var result = await _facturenService.GetMailData(_factuurId, templateId);
                if (!result.Success)
                {
                    ShowErrorResultIfUnsuccessful(result);
                    return;
                }

                var emailData = result.Result;

                // Overwrites subject, bcc, cc and body with the template's data. This replaces any
                // manual edits to these fields, while the sender and recipient stay as they are.
                Form.Subject.FormValue = emailData.Subject;
                Form.BccEmail.FormValue = emailData.BccEmail;
                Form.CcEmail.FormValue = emailData.CcEmail;
                Form.Body.FormValue = emailData.Body;
            }
        }

        /// <summary>
        /// The picker's refresh function. forceRefresh is passed to the picker item service. On
        /// failure the error is shown and result.Result is still returned.
        /// </summary>
        private async Task<IEnumerable<IPickerItem>> GetFactuurEmailSjablonen(bool forceRefresh)
        {
            ServiceResult<IList<Models.Pickers.PickerItem>> result = await _pickerItemService.GetPickerItems(Constants.Enums.PickerItemType.EmailFactuurSjablonen, forceRefresh);
            if (!result.Success)
            {
                ShowErrorResultIfUnsuccessful(result);
            }
            return result.Result;
        }

        /// <summary>
        /// Hands the email form to the base form view model.
        /// </summary>
        protected override Form GetForm()
        {
            return Form;
        }
    }
}
