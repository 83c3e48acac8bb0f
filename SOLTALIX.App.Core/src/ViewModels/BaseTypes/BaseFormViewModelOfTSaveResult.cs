/*
 * Generic base for form screens whose save returns a TSaveResult. SaveCommand runs Save: the
 * subclass's PrepareSave can stop it, then, under a loading dialog, either SaveEdit or SaveCreate
 * runs depending on FormMode. A successful result leads to OnSaveCompleted, an analytics save
 * event and possibly a feedback prompt. A validation exception from the save is attached to the
 * matching form field if there is one, and shown as an alert otherwise. The user service is
 * resolved from the IoC container in the constructor, not injected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SOLTALIX.App.Core.Constants;
using SOLTALIX.App.Core.Exceptions;
using SOLTALIX.App.Core.Extensions;
using SOLTALIX.App.Core.Forms;
using SOLTALIX.App.Core.Logging.Interfaces;
using SOLTALIX.App.Core.Plugins;
using SOLTALIX.App.Core.Services.Interfaces;
using SOLTALIX.App.Core.UserAnalytics.Interfaces;
using SOLTALIX.App.Core.ViewModels.BaseTypes.Enums;
using SOLTALIX.App.Core.ViewModels.Settings;
using MvvmCross;
using MvvmCross.Commands;

namespace SOLTALIX.App.Core.ViewModels.BaseTypes
{
    public abstract class BaseFormViewModel<TSaveResult> : BaseFormViewModel
    {
        private readonly IUserService _userSerivce;

        protected abstract bool CanAskForUserFeedback { get; }
        protected abstract string AnalyticsEventForm { get; }

        protected abstract Task<bool> PrepareSave();
        protected abstract Task<(bool success, TSaveResult result)> SaveCreate();
        protected abstract Task<(bool success, TSaveResult result)> SaveEdit();
        protected abstract Form GetForm();

        /// <summary>
        /// Only Edit is checked, so Create and Duplicate both save through SaveCreate.
        /// </summary>
        public virtual bool IsInEditMode => FormMode == FormMode.Edit;

        public BaseFormViewModel()
        {
            _userSerivce = Mvx.IoCProvider.Resolve<IUserService>();
        }

        protected override IList<IMvxCommand> InitializeCommands()
        {
            // Extends the base list so earlier commands stay in Commands, which Prepare assigns
            // from this result and which is used to refresh CanExecute.
            var commands = base.InitializeCommands();

            // Assigned only when Prepare builds the commands.
            SaveCommand = new MvxAsyncCommand(async () => await Save());
            commands.Add(SaveCommand);

            return commands;
        }

        protected virtual async Task Save()
        {
            var prepared = await PrepareSave();
            if (!prepared)
                return;

            try
            {
                // The finally block hides the loader on every path, including an unsuccessful
                // tuple and exceptions that are not caught here. AfterSaveActions hides it
                // earlier, so the dialogs it opens are not covered.
                await UserDialogs.ShowDefaultLoading();

                if (IsInEditMode)
                {
                    var (success, result) = await SaveEdit();

                    if (success)
                        await AfterSaveActions(result);
                }
                else
                {
                    var (success, result) = await SaveCreate();
                    if (success)
                        await AfterSaveActions(result);
                }
            }
            catch (EbValidationException validationException)
            {
                // Only this exception type is handled; any other exception propagates after the
                // loader is hidden.
                HandleSaveValidationException(validationException);
            }
            finally
            {
                UserDialogs.HideLoading();
            }
        }

        protected virtual void HandleSaveValidationException(EbValidationException ex)
        {
            var form = GetForm();
            // Returns whether the property matched a form field. If it did, live validation is
            // switched on so fields re-check as the user edits, and the view scrolls to the first
            // invalid field.
            var hasFormError = form.AddFieldValidationError(ex.PropertyName, ex.Message);
            if (hasFormError)
            {
                form.SetLiveValidation(true);
                ScrollToFirstError();
            }
            else
            {
                // this will result in a floating Alert
                UserDialogs.Alert(ex.Message);
            }
        }

        async Task AfterSaveActions(TSaveResult result)
        {
            UserDialogs.HideLoading();

            await OnSaveCompleted(result);

            // Any form mode other than the three listed is reported as Create.
            var eventType = FormMode switch
            {
                FormMode.Create => IAnalyticsService.FormSaveAction.Create,
                FormMode.Edit => IAnalyticsService.FormSaveAction.Update,
                FormMode.Duplicate => IAnalyticsService.FormSaveAction.Duplicate,
                _ => IAnalyticsService.FormSaveAction.Create,
            };

            AnalyticsService.TrackSaveForm(FormsForTracking, AnalyticsEventForm, eventType);

            await AskForFeedbackIfNeeded();
        }

        protected virtual Task OnSaveCompleted(TSaveResult result)
        {
            return Task.CompletedTask;
        }

        protected async Task AskForFeedbackIfNeeded()
        {
            // The subclass opt-in is checked first, so the user service is queried only for forms
            // that allow feedback.
            if (CanAskForUserFeedback && _userSerivce.ShouldAskForFeedback())
            {
                await AskForFeedback();
            }
        }

        /// <summary>
        /// Low budget fix, ask someone for feedback after completing forms.
        /// Used literally everywhere, but only on the first instance.
        /// (Via BaseFormViewModel)
        /// </summary>
        async Task AskForFeedback()
        {
            // The prompt appears one second after the save handling finishes.
            await Task.Delay(1000);

            // intentionally using shared text and not feedback, since it is used form everywhere.
            var question = SharedTextSource.GetText("AppReviewInitationQuestion");
            var title = SharedTextSource.GetText("AppReviewInitationTitle");
            var positive = SharedTextSource.GetText("AppReviewInitationPositiveAnswer");
            var negative = SharedTextSource.GetText("AppReviewInitationNegativeAnswer");

            var agreed = await UserDialogs.ConfirmAsync(question, title, positive, negative);

            // Recorded before acting on the answer, whichever answer was chosen, so
            // ShouldAskForFeedback can take it into account next time.
            _userSerivce.SetUserHasBeenAskedForFeedback();

            if (agreed)
            {
                AnalyticsService.TrackEvent(AnalyticsEvents.Feedback.Positive);

                var reviewProvider = Mvx.IoCProvider.Resolve<IAppReviewProvider>();
                await reviewProvider.RequestReview();
            }
            else
            {
                AnalyticsService.TrackEvent(AnalyticsEvents.Feedback.Negative);
                await NavigationService.Navigate<FeedbackFormViewModel>();
            }
        }

        protected void ScrollToFirstError()
        {
            // First throws when no field is invalid, so this relies on a field error having been
            // added beforehand, as HandleSaveValidationException does.
            var firstErrorField = GetForm().First(x => !x.Value.Valid).Value;
            ScrollToCommand?.Execute(firstErrorField);
        }

        /// <summary>
        /// Subclasses with several forms can override this to report all of them in the save event.
        /// </summary>
        protected virtual Form[] FormsForTracking => new[] { GetForm() };
    }
}
