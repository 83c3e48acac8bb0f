/*
 * Lets the user compose and send an email for one offer, returning the resulting list of
 * OfferteVoortgang to a caller-supplied callback. Prepare stores the offer id, relation id and
 * callback and builds the form, which Initialize then fills: it loads the template picker, fills
 * the recipient from the relation and the sender from the logged-in user. Choosing a template
 * fetches mail data and overwrites subject, cc, bcc and body. Saving validates the form, copies it
 * into a new EmailOfferte that is sent through the presentation layer, then closes the view and
 * hands the returned list to the callback.
 */
using System.Threading.Tasks;
using SOLTALIX.App.Core.Constants;
using SOLTALIX.App.Core.Constants.Enums;
using SOLTALIX.App.Core.Forms;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Models.View;
using SOLTALIX.App.Core.Presentation.Interfaces;
using SOLTALIX.App.Core.Services.Interfaces;
using SOLTALIX.App.Core.TextProviders;
using SOLTALIX.App.Core.ViewModels.BaseTypes;
using MvvmCross.Localization;
using MvvmCross.ViewModels;
using System.Collections.Generic;
using System;

namespace SOLTALIX.App.Core.ViewModels.Offertes
{
	public class EmailOfferteViewModel : BaseFormViewModel<IList<OfferteVoortgang>>,
		IMvxViewModel<EmailOfferteViewModel.Parameter>
	{
		private readonly IOffertesPresentation _presentation;
		private readonly IRelatieService _relatiesService;
		private readonly IUserService _userService;
		private readonly IOffertesService _offertesService;

		private int _offerteId;
		private int _relatieId;
		/// <summary>
		/// Receives the list returned by a successful send, after the view has closed.
		/// </summary>
		private Action<IList<OfferteVoortgang>> _onCompletionAction;

		protected override string AnalyticsEventForm => AnalyticsEvents.Offerte.SendEmail;
		protected override bool CanAskForUserFeedback => true;

		public override IMvxLanguageBinder TextSource => new EbLanguageBinder("SOLTALIX.App", "Offertes");
		/// <summary>
		/// The form is built with this Facturen binder, not with the Offertes TextSource used
		/// elsewhere.
		/// </summary>
		public IMvxLanguageBinder FacturenTextSource => new EbLanguageBinder("SOLTALIX.App", "Facturen");

		public EmailOfferteForm Form { get; private set; }

		public EmailOfferteViewModel(IOffertesPresentation presentation, IRelatieService relatiesService, IUserService userService, IOffertesService offertesService)
		{
			_presentation = presentation;
			_relatiesService = relatiesService;
			_userService = userService;
			_offertesService = offertesService;
		}

		/// <summary>
		/// Must run before Initialize, because CreateForm here creates the Form that Initialize and
		/// the template handler dereference.
		/// </summary>
		public void Prepare(Parameter parameter)
		{
			_offerteId = parameter.OfferteId;
			_relatieId = parameter.RelatieId;
			_onCompletionAction = parameter.OnCompletionAction;

			CreateForm();
		}

		public override async Task Initialize()
		{
			await base.Initialize();

			await Form.EmailSjabloon.RefreshPickerItems(false);

			await SetRelatieEmail();

			// Sender fields are overwritten with the logged-in user's email and name on every
			// Initialize.
			Form.VanEmail.FormValue = _userService.LoggedInUser.Email;
			Form.VanNaam.FormValue = _userService.LoggedInUser.Name;
		}

		/// <summary>
		/// Prefers the relation held in storage and fetches details only when it is missing or
		/// incomplete; if the fetch fails or yields null, AanEmail keeps its current value and no
		/// error is shown.
		/// </summary>
		private async Task SetRelatieEmail()
		{
			var relatie = _relatiesService.GetItemByIdFromStorage(_relatieId);

			if (relatie == null || !relatie.HasCompleteDetails)
			{
				var result = await _relatiesService.GetDetails(_relatieId);

				if (!result.Success)
				{
					return;
				}

				relatie = result.Result;
			}

			if (relatie != null)
				Form.AanEmail.FormValue = relatie.Email;
		}

		/// <summary>
		/// On invalid input, live validation is switched on so fields recheck as the user edits,
		/// and the view scrolls to the first error.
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

		protected override async Task<(bool success, IList<OfferteVoortgang> result)> SaveCreate()
		{
			// OfferteId has no form field, so it is set here; UpdateModel fills the remaining
			// properties from the form.
			var email = new Core.Models.EmailOfferte { OfferteId = _offerteId };
			Form.UpdateModel(email);

			var result = await _presentation.SendEmail(email);

			if (result.Success)
				return (true, result.Result);

			ShowErrorResultIfUnsuccessful(result);

			return (false, null);
		}

		/// <summary>
		/// Only creating is supported; this view model never edits an existing email.
		/// </summary>
		protected override Task<(bool success, IList<OfferteVoortgang> result)> SaveEdit() => throw new NotSupportedException();

		protected override async Task OnSaveCompleted(IList<OfferteVoortgang> result)
		{
			// The view closes before the callback runs, so the caller reacts to the returned list
			// with this view already gone.
			await Close();
			_onCompletionAction?.Invoke(result);
		}

		protected override Forms.Form GetForm()
		{
			return Form;
		}

		/// <summary>
		/// The picker item's Id is a string; when it is null or not an integer nothing happens. For
		/// example, Id "12" fetches mail data for this offer and template 12, replacing any
		/// subject, cc, bcc and body the user already typed.
		/// </summary>
		private async Task OnSjabloonChanged()
		{
			if (int.TryParse(Form.EmailSjabloon.FormValue?.Id, out int sjabloonId))
			{
				var result = await _offertesService.GetMailData(_offerteId, sjabloonId);
				if (!result.Success)
				{
					ShowErrorResultIfUnsuccessful(result);
					return;
				}

				var data = result.Result;

				Form.Subject.FormValue = data.Subject;
				Form.BccEmail.FormValue = data.BccEmail;
				Form.CcEmail.FormValue = data.CcEmail;
				Form.Body.FormValue = data.Body;
			}
		}


		private void CreateForm()
		{
			Form = new EmailOfferteForm(FacturenTextSource);
			// Attached once when the form is built, so each template change triggers a mail-data
			// fetch.
			Form.EmailSjabloon.OnValueChanged = async () => await OnSjabloonChanged();
		}

		public class Parameter
		{
			public int OfferteId { get; set; }
			public int RelatieId { get; set; }
			public Action<IList<OfferteVoortgang>> OnCompletionAction { get; set; }
		}

		public class EmailOfferteForm : Forms.Form<Core.Models.EmailOfferte>
		{
			/// <summary>
			/// Shared limit of 150 characters for the sender, recipient, cc and bcc addresses.
			/// </summary>
			private const int EmailMaxLength = 150;

			public PickerFormField EmailSjabloon => GetPickerFormField(nameof(Core.Models.EmailOfferte.EmailSjabloonId));
			public FormField<string> VanNaam => GetFormField<string>(nameof(Core.Models.EmailOfferte.VanNaam));
			public FormField<string> VanEmail => GetFormField<string>(nameof(Core.Models.EmailOfferte.VanEmail));
			public FormField<string> AanEmail => GetFormField<string>(nameof(Core.Models.EmailOfferte.AanEmail));
			public FormField<string> CcEmail => GetFormField<string>(nameof(Core.Models.EmailOfferte.CcEmail));
			public FormField<string> BccEmail => GetFormField<string>(nameof(Core.Models.EmailOfferte.BccEmail));
			public FormField<string> Subject => GetFormField<string>(nameof(Core.Models.EmailOfferte.Subject));
			public FormField<string> Body => GetFormField<string>(nameof(Core.Models.EmailOfferte.Body));

			public EmailOfferteForm(IMvxLanguageBinder textSource) : base(textSource)
			{
			}

			/// <summary>
			/// Sender name, sender email, recipient, subject and body are required, while cc and
			/// bcc are only checked when filled; the subject allows 110 characters and the body
			/// 100000.
			/// </summary>
			protected override void InitializeForm(IMvxLanguageBinder textSource)
			{
				EmailSjabloon.PickerItemType = PickerItemType.EmailOfferteSjablonen;

				VanNaam.Validators = new List<FormFieldValidator<string>>
				{
					FormFieldValidator.EmptyStringValidator()
				};
				VanEmail.Validators = new List<FormFieldValidator<string>>
				{
					FormFieldValidator.EmptyStringValidator(),
					FormFieldValidator.MaxStringLengthValidator(EmailMaxLength),
					FormFieldValidator.EmailValidator(false)
				};
				AanEmail.Validators = new List<FormFieldValidator<string>>
				{
					FormFieldValidator.EmptyStringValidator(),
					FormFieldValidator.MaxStringLengthValidator(EmailMaxLength),
					FormFieldValidator.EmailValidator(true)
				};
				CcEmail.Validators = new List<FormFieldValidator<string>>
				{
					FormFieldValidator.MaxStringLengthValidator(EmailMaxLength),
					FormFieldValidator.EmailValidator(true)
				};
				BccEmail.Validators = new List<FormFieldValidator<string>>
				{
					FormFieldValidator.MaxStringLengthValidator(EmailMaxLength),
					FormFieldValidator.EmailValidator(true)
				};
				Subject.Validators = new List<FormFieldValidator<string>>
				{
					FormFieldValidator.EmptyStringValidator(),
					FormFieldValidator.MaxStringLengthValidator(110)
				};
				Body.Validators = new List<FormFieldValidator<string>>
				{
					FormFieldValidator.EmptyStringValidator(),
					FormFieldValidator.MaxStringLengthValidator(100000)
				};
			}
		}
	}
}
