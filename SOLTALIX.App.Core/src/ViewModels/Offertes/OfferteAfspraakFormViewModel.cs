/*
 * Creates, edits or deletes one appointment attached to an offer. Prepare stores the offer id,
 * mode, appointment and callbacks and builds the form; Initialize loads the employee picker and,
 * in Create mode, starts a new appointment dated now. The form is filled from the appointment in
 * Initialize on Android and on first appearance on iOS. Saving validates, copies the form into the
 * held appointment and sends it through the create or edit call, then closes and invokes the
 * completion callback; a toolbar delete, offered outside Create mode, confirms, deletes, closes
 * and passes the appointment id to the delete callback.
 */
using System.Threading.Tasks;
using SOLTALIX.App.Core.Constants;
using SOLTALIX.App.Core.Extensions;
using SOLTALIX.App.Core.Forms;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Presentation.Interfaces;
using SOLTALIX.App.Core.TextProviders;
using SOLTALIX.App.Core.ViewModels.BaseTypes;
using SOLTALIX.App.Core.ViewModels.BaseTypes.Enums;
using SOLTALIX.App.Core.Wrappers.Interfaces;
using MvvmCross.Commands;
using MvvmCross.Localization;
using MvvmCross.ViewModels;
using System.Collections.Generic;
using System;

namespace SOLTALIX.App.Core.ViewModels.Offertes
{
	public class OfferteAfspraakFormViewModel : BaseFormViewModel<OfferteAfspraak>,
		IMvxViewModel<OfferteAfspraakFormViewModel.Parameter>
	{
		private readonly IOffertesPresentation _presentation;
		private readonly IDeviceInfo _deviceInfo;

		private int _offerteId;
		private OfferteAfspraak _offerteAfspraak;

		private Action<OfferteAfspraak> _onCompleteAction;
		/// <summary>
		/// Receives the Id of the deleted appointment after the view has closed.
		/// </summary>
		Action<int> _onDeleteAction;

		public OfferteAfspraakForm Form { get; private set; }
		public IMvxAsyncCommand DeleteCommand { get; private set; }
		/// <summary>
		/// Every mode other than Create shows the edit title.
		/// </summary>
		public string Title => FormMode != FormMode.Create ? TextSource.GetText("EditAfspraak") : TextSource.GetText("AddAfspraak");

		protected override Forms.Form GetForm()
		{
			return Form;
		}

		public override IMvxLanguageBinder TextSource => new EbLanguageBinder("SOLTALIX.App", "Offertes");

		protected override bool CanAskForUserFeedback => true;

		protected override string AnalyticsEventForm => AnalyticsEvents.OfferteAgenda.Form;

		public OfferteAfspraakFormViewModel(IOffertesPresentation presentation, IDeviceInfo deviceInfo)
		{
			_presentation = presentation;
			_deviceInfo = deviceInfo;

			// Created in the constructor so it exists before InitializeToolbarItems attaches it to
			// the delete item.
			DeleteCommand = new MvxAsyncCommand(Delete);
		}


		public void Prepare(Parameter parameter)
		{
			_offerteId = parameter.OfferteId;
			_onCompleteAction = parameter.OnCompleteAction;
			_onDeleteAction = parameter.OnDeleteAction;

			// FormMode is set here, before Initialize and InitializeToolbarItems read it to choose
			// between create and edit behaviour.
			FormMode = parameter.Mode;
			_offerteAfspraak = parameter.OfferteAfspraak;

			CreateForm();
			base.Prepare();
		}

		public override async Task Initialize()
		{
			await Form.Medewerker.RefreshPickerItems(false);

			// In Create mode any appointment passed in Prepare is replaced by a new one whose
			// Datum is the current local time converted with ToUtcDateTime.
			if (FormMode == FormMode.Create)
			{
				_offerteAfspraak = new OfferteAfspraak
				{
					Datum = System.DateTime.Now.ToUtcDateTime()
				};
			}

			if (_deviceInfo.IsAndroid)
			{
				// op android deze aanroep er in gezet omdat de editor anders niet de juiste waarde heeft na het aaanroepen van initialize.
				if (!string.IsNullOrEmpty(_offerteAfspraak.Body))
				{
					await System.Threading.Tasks.Task.Delay(800);
				}
				// Android fills the form here; iOS does the same in ViewAppeared.
				Form.UpdateForm(_offerteAfspraak);

			}

		}

		public override void ViewAppeared()
		{
			// The HasAppeared check fills the form only on the first appearance, so later
			// appearances do not overwrite the user's edits.
			if (!HasAppeared && _deviceInfo.IsiOS && _offerteAfspraak != null)
				Form.UpdateForm(_offerteAfspraak);

			base.ViewAppeared();
		}

		protected override void InitializeToolbarItems()
		{
			// A new appointment has nothing to delete yet, so no toolbar item is added.
			if (FormMode == FormMode.Create)
				return;

			var config = new List<ToolbarItemConfig>
			{
				new ToolbarItemConfig
				{
					Name = SharedTextSource.GetText("Delete"),
					Icon = "delete_icon",
					Command = DeleteCommand
				}
			};

			ToolbarItems.AddRange(config);
		}

		private void CreateForm()
		{
			Form = new OfferteAfspraakForm(TextSource);
		}

		protected override async Task<bool> PrepareSave()
		{
			if (!await Form.Validate())
			{
				Form.SetLiveValidation(true);
				ScrollToFirstError();
				return false;
			}

			// Form values are written into the same _offerteAfspraak instance that SaveCreate and
			// SaveEdit send afterwards.
			Form.UpdateModel(_offerteAfspraak);

			return true;
		}

		protected override async Task<(bool success, OfferteAfspraak result)> SaveCreate()
		{
			var result = await _presentation.CreateAfspraak(_offerteId, _offerteAfspraak);

			if (result.Success)
				return (true, result.Result);

			ShowErrorResultIfUnsuccessful(result);

			return (false, null);
		}

		protected override async Task<(bool success, OfferteAfspraak result)> SaveEdit()
		{
			var result = await _presentation.EditAfspraak(_offerteId, _offerteAfspraak);

			if (result.Success)
				return (true, result.Result);

			ShowErrorResultIfUnsuccessful(result);

			return (false, null);
		}

		/// <summary>
		/// Closes first, then hands the saved appointment from the server result to the caller.
		/// </summary>
		protected override async Task OnSaveCompleted(OfferteAfspraak result)
		{
			await NavigationService.Close(this);

			_onCompleteAction?.Invoke(result);
		}

		/// <summary>
		/// Declining the confirmation does nothing; the finally block calls HideLoading on every
		/// path, including a declined dialog or a thrown exception.
		/// </summary>
		async Task Delete()
		{
			try
			{
				if (await UserDialogs.ConfirmAsync(TextSource.GetText("ConfirmDeleteAfspraakMessage")))
				{
					await UserDialogs.ShowDefaultLoading();
					var result = await _presentation.DeleteAfspraak(_offerteId, _offerteAfspraak.Id);

					if (result.Success)
					{
						await NavigationService.Close(this);

						_onDeleteAction?.Invoke(_offerteAfspraak.Id);
					}
					else
						ShowErrorResultIfUnsuccessful(result);
				}
			}
			finally
			{
				UserDialogs.HideLoading();
			}
		}

		public class Parameter
		{
			public int OfferteId { get; set; }
			public OfferteAfspraak OfferteAfspraak { get; set; }
			public FormMode Mode { get; set; }
			public Action<OfferteAfspraak> OnCompleteAction { get; set; }
			public Action<int> OnDeleteAction;
		}

		public class OfferteAfspraakForm : Forms.Form<OfferteAfspraak>
		{
			public StringFormField Onderwerp => GetTypedFormField<StringFormField>(nameof(OfferteAfspraak.Onderwerp));
			public StringFormField Body => GetTypedFormField<StringFormField>(nameof(OfferteAfspraak.Body));
			public PickerFormField Medewerker => GetPickerFormField(nameof(OfferteAfspraak.MedewerkerId));
			public Forms.DateFormField Datum => GetDateFormField(nameof(OfferteAfspraak.Datum));
			public Forms.DateFormField AfgehandeldDatum => GetDateFormField(nameof(OfferteAfspraak.AfgehandeldDatum));


			public OfferteAfspraakForm(IMvxLanguageBinder textSource) : base(textSource)
			{
			}

			protected override void InitializeForm(IMvxLanguageBinder textSource)
			{
				// Datum and Medewerker are required, while AfgehandeldDatum has no validators and
				// may stay empty. Onderwerp is required up to 500 characters, and Body is optional
				// up to 20000.
				Datum.Validators = new List<FormFieldValidator<System.DateTime?>>
				{
					FormFieldValidator.NotNullValidator<System.DateTime?>()
				};

				Medewerker.Refreshable = true;
				Medewerker.PickerItemType = Constants.Enums.PickerItemType.Users;
				Medewerker.Validators = new List<FormFieldValidator<Models.View.IPickerItem>>
				{
					FormFieldValidator.NotNullValidator<Models.View.IPickerItem>()
				};

				Onderwerp.Validators = new List<FormFieldValidator<string>>
				{
					FormFieldValidator.MaxStringLengthValidator(500),
					FormFieldValidator.EmptyStringValidator()
				};

				Body.Validators = new List<FormFieldValidator<string>>
				{
					FormFieldValidator.MaxStringLengthValidator(20000)
				};
			}
		}
	}
}
