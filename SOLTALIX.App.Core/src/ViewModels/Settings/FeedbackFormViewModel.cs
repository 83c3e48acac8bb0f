/*
 * Collects one free-text feedback field, checks it on send and submits its value through the
 * feedback service. A failed check turns on live validation for the field and asks the view to
 * scroll to it. A passed check shows a loading dialog while the request runs. On success it
 * records an analytics event, closes the screen and then shows a snackbar. On failure it shows the
 * service's error result, or an alert for the validation exception. The support command closes
 * this screen before it navigates to the support page.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Acr.UserDialogs;
using SOLTALIX.App.Core.Attributes;
using SOLTALIX.App.Core.Constants;
using SOLTALIX.App.Core.Exceptions;
using SOLTALIX.App.Core.Forms;
using SOLTALIX.App.Core.Services.Interfaces;
using SOLTALIX.App.Core.ViewModels.BaseTypes;
using SOLTALIX.App.Core.Wrappers.Interfaces;
using MvvmCross.Commands;

namespace SOLTALIX.App.Core.ViewModels.Settings
{
    [TextResource]
    public class FeedbackFormViewModel : BaseViewModel
    {
        private readonly IFeedbackService _feedbackService;
        private readonly ISnackbar _snackbar;
        /// <summary>
        /// Backing field for FeedbackFormField. The property setter goes through SetProperty, so
        /// replacing the field notifies bindings.
        /// </summary>
        private FormField<string> _feedbackFormField;


        /// <summary>
        /// This class never assigns ScrollToCommand or ScrollToBottomCommand. Send calls
        /// ScrollToCommand with a null-conditional, so if no command has been assigned the scroll
        /// is skipped.
        /// </summary>
        public IMvxCommand<IFormField> ScrollToCommand { get; set; }
        public IMvxCommand ScrollToBottomCommand { get; set; }
        public IMvxAsyncCommand SendCommand { get; set; }
        public IMvxAsyncCommand SupportCommand { get; set; }

        public FormField<string> FeedbackFormField
        {
            get => _feedbackFormField;
            set => SetProperty(ref _feedbackFormField, value);
        }

        public FeedbackFormViewModel(IFeedbackService feedbackService, ISnackbar snackbar)
        {
            _feedbackService = feedbackService;
            _snackbar = snackbar;

            // Send runs these validators through Validate. The 500 is the limit handed to the
            // max-length validator.
            FeedbackFormField = new StringFormField
            {
                PropertyName = "Feedback",
                Label = TextSource.GetText("Feedback"),
                Placeholder = TextSource.GetText("FeedbackPlaceholder"),
                Validators = new List<FormFieldValidator<string>>
                {
                    FormFieldValidator.MaxStringLengthValidator(500),
                    FormFieldValidator.EmptyStringValidator()
                }
            };
        }

        protected override IList<IMvxCommand> InitializeCommands()
        {
            var commands = base.InitializeCommands();
            // Both commands are added to the list the base class returns, so they are registered
            // with the base command handling.
            SendCommand = new MvxAsyncCommand(Send);
            SupportCommand = new MvxAsyncCommand(OpenSupport);
            commands.Add(SendCommand);
            commands.Add(SupportCommand);
            return commands;
        }

        private async Task OpenSupport()
        {
            // The feedback screen is closed before support is opened, so it is not left beneath
            // the support page.
            await Close();
            await NavigationService.Navigate<SupportViewModel>();
        }

        private async Task Send()
        {
            var valid = await FeedbackFormField.Validate(true);

            if (!valid)
            {
                // Live validation is switched on only after a send has failed, and the invalid
                // field is then passed to the scroll command.
                FeedbackFormField.LiveValidation = true;
                ScrollToCommand?.Execute(FeedbackFormField);
                return;
            }

            try
            {
                // The finally block hides this dialog on every exit from the try, including
                // exceptions that are not caught here.
                UserDialogs.ShowLoading();
                var response = await _feedbackService.SendFeedback(FeedbackFormField.FormValue);
                if (response.Success)
                {
                    AnalyticsService.TrackEvent(AnalyticsEvents.Feedback.Send);
                    await Close();
                    // The snackbar is shown only after Close has completed.
                    _snackbar.ShowSnackbar(TextSource.GetText("SendSuccessMessage"), SnackbarDuration.Long);
                }
                else
                {
                    ShowErrorResultIfUnsuccessful(response);
                }
            }
            catch (EbValidationException exception)
            {
                // Only EbValidationException is caught, and its message is shown as an alert. Any
                // other exception still passes through finally and then propagates to the caller.
                UserDialogs.Alert(exception.Message);
            }
            finally
            {
                UserDialogs.HideLoading();
            }
        }
    }
}
