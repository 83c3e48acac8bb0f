/*
 * Drives the form for creating or editing one OfferteVoortgang that belongs to an offerte. Prepare
 * stores the ids and callbacks from Parameter and builds the nested form. Initialize loads the
 * Soort picker items, then either starts an empty model (create) or fetches the existing one
 * (edit). The fetched model is written into the form after a 300 ms delay on Android, or on first
 * appearance on iOS. The base class runs saving: PrepareSave validates and copies the form into
 * Voortgang, SaveCreate or SaveEdit sends it, and OnSaveCompleted closes the view and hands the
 * result to the caller.
 */
using SOLTALIX.App.Core.Constants;
using SOLTALIX.App.Core.Constants.Enums;
using SOLTALIX.App.Core.Exceptions;
using SOLTALIX.App.Core.Extensions;
using SOLTALIX.App.Core.Forms;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Presentation.Interfaces;
using SOLTALIX.App.Core.Services.Interfaces;
using SOLTALIX.App.Core.TextProviders;
using SOLTALIX.App.Core.ViewModels.BaseTypes;
using SOLTALIX.App.Core.ViewModels.BaseTypes.Enums;
using SOLTALIX.App.Core.Wrappers.Interfaces;
using MvvmCross.Commands;
using MvvmCross.Localization;
using MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace SOLTALIX.App.Core.ViewModels.Offertes
{
    public class OfferteVoortgangFormViewModel : BaseFormViewModel<OfferteVoortgang>, IMvxViewModel<OfferteVoortgangFormViewModel.Parameter>
    {
        private readonly IOffertesPresentation _presentation;
        private readonly IPickerItemService _pickerItemService;
        private readonly IDeviceInfo _deviceInfo;

        /// <summary>
        /// Identifies the parent offerte in every presentation call (get, create, update, delete).
        /// </summary>
        private int _offerteId;
        /// <summary>
        /// Null in create mode; Initialize (edit branch) and Delete read .Value, so edit-mode
        /// parameters must supply it.
        /// </summary>
        private int? _offerteVoortgangId;

        /// <summary>
        /// Both callbacks may be null; every call site uses ?.Invoke.
        /// </summary>
        private Action<OfferteVoortgang> _onCompletionAction;
        private Action<int> _onDeletedAction;

        protected override bool CanAskForUserFeedback => false;
        protected override string AnalyticsEventForm => AnalyticsEvents.OfferteVoortgang.Form;

        /// <summary>
        /// Any mode other than Create gets the edit title.
        /// </summary>
        public string Title => FormMode == FormMode.Create ? TextSource.GetText("AddVoortgang") : TextSource.GetText("EditVoortgang");

        public override IMvxLanguageBinder TextSource => new EbLanguageBinder("SOLTALIX.App", nameof(Offertes));

        public OfferteVoortgangForm Form { get; private set; }

        public OfferteVoortgang Voortgang { get; set; }

        public IMvxAsyncCommand DeleteCommand { get; private set; }


        public OfferteVoortgangFormViewModel(IOffertesPresentation presentation,
                                             IPickerItemService pickerItemService,
                                             IDeviceInfo deviceInfo)
        {
            _presentation = presentation;
            _pickerItemService = pickerItemService;
            _deviceInfo = deviceInfo;

            // Built in the constructor so the command already exists when InitializeToolbarItems
            // attaches it to the delete item.
            DeleteCommand = new MvxAsyncCommand(Delete);
        }

        public void Prepare(Parameter parameter)
        {
            // Mode, ids and callbacks are stored and Form is built before base.Prepare runs, so
            // Initialize can use Form.Soort.
            FormMode = parameter.Mode;

            _offerteId = parameter.OfferteId;
            _offerteVoortgangId = parameter.OfferteVoortgangId;

            _onCompletionAction = parameter.OnCompletionAction;
            _onDeletedAction = parameter.OnDeletedAction;

            CreateForm();

            base.Prepare();
        }

        // This is not used but required by baseviewmodel
        public override void Prepare() { }


        /// <summary>
        /// Hooks the Soort picker to GetVoortgangSoorten, so every RefreshPickerItems call on that
        /// field goes through the picker service.
        /// </summary>
        private void CreateForm()
        {
            Form = new OfferteVoortgangForm(TextSource)
            {
                Soort =
                {
                    RefreshPickerItemsFunc = GetVoortgangSoorten
                }
            };
        }

        public override async Task Initialize()
        {
            // Picker items are loaded before the model without forcing a refresh (forceRefresh
            // false), so the choices exist when the form is filled.
            await Form.Soort.RefreshPickerItems(false);

            if (FormMode == FormMode.Create)
            {
                Voortgang = new OfferteVoortgang();
            }
            else
            {
                // When the fetch fails, the error is shown and Voortgang stays unset, so the form
                // is never filled.
                var result = await _presentation.GetVoortgangDetails(_offerteId, _offerteVoortgangId.Value);

                if (!result.Success)
                {
                    ShowErrorResultIfUnsuccessful(result);

                    return;
                }

                Voortgang = result.Result;

                // Android fills the form here after a 300 ms wait; iOS does it in ViewAppeared
                // instead.
                if (_deviceInfo.IsAndroid)
                {
                    await Task.Delay(300);

                    Form.UpdateForm(Voortgang);
                }
            }
        }

        public override void ViewAppeared()
        {
            // The check runs before base.ViewAppeared, so it sees the state from before this
            // appearance. In create mode the form gets the new empty OfferteVoortgang.
            if (!HasAppeared &&
                _deviceInfo.IsiOS)
            {
                Form.UpdateForm(Voortgang);
            }

            base.ViewAppeared();
        }

        protected override void InitializeToolbarItems()
        {
            // Create mode has no saved id, so no delete item is added.
            if (FormMode == FormMode.Create)
            {
                return;
            }

            var toolbarItemsToAdd = new List<ToolbarItemConfig>
            {
                new ToolbarItemConfig
                {
                    Name = SharedTextSource.GetText("Delete"),
                    Icon = "delete_icon",
                    Command = DeleteCommand
                }
            };

            ToolbarItems.AddRange(toolbarItemsToAdd);
        }

        protected override async Task<bool> PrepareSave()
        {
            // Returning false stops the save.
            var validation = await Form.Validate();

            if (!validation)
            {
                // Enable the live validation: the user has pressed "Opslaan" once and we can start to show live errors if the values are changed.
                Form.SetLiveValidation(true);

                // Scroll to the first error message that is visible
                ScrollToFirstError();

                return false;
            }

            // Writes form values into the existing Voortgang instance, which SaveCreate or
            // SaveEdit then sends.
            Form.UpdateModel(Voortgang);

            return true;
        }

        protected override async Task<(bool success, OfferteVoortgang result)> SaveCreate()
        {
            // On success the presentation's returned object is passed on, not the local Voortgang;
            // on failure the error is shown and (false, null) is returned.
            var result = await _presentation.CreateVoortgang(_offerteId, Voortgang);

            if (result.Success)
            {
                return (true, result.Result);
            }

            ShowErrorResultIfUnsuccessful(result);

            return (false, null);
        }

        protected override async Task<(bool success, OfferteVoortgang result)> SaveEdit()
        {
            var result = await _presentation.UpdateVoortgang(_offerteId, Voortgang);

            if (result.Success)
            {
                return (true, result.Result);
            }

            ShowErrorResultIfUnsuccessful(result);

            return (false, null);
        }

        /// <summary>
        /// Declining the confirmation returns before the loading indicator is shown, yet the
        /// finally block still calls HideLoading. On success the deleted id goes to the callback
        /// before the view closes.
        /// </summary>
        private async Task Delete()
        {
            try
            {
                if (!await UserDialogs.ConfirmAsync(TextSource.GetText("ConfirmDeleteVoortgangMessage")))
                {
                    return;
                }

                await UserDialogs.ShowDefaultLoading();

                var result = await _presentation.DeleteVoortgang(_offerteId, _offerteVoortgangId.Value);

                if (result.Success)
                {
                    _onDeletedAction?.Invoke(_offerteVoortgangId.Value);

                    await NavigationService.Close(this);

                    return;
                }

                ShowErrorResultIfUnsuccessful(result);
            }
            finally
            {
                UserDialogs.HideLoading();
            }
        }


        /// <summary>
        /// The view closes first, then the caller gets the saved entity.
        /// </summary>
        protected override async Task OnSaveCompleted(OfferteVoortgang result)
        {
            await NavigationService.Close(this);

            _onCompletionAction?.Invoke(result);
        }


        /// <summary>
        /// On failure the error is shown and an empty list is returned, so the picker gets no items
        /// instead of null.
        /// </summary>
        private async Task<IEnumerable<Models.View.IPickerItem>> GetVoortgangSoorten(bool forceRefresh)
        {
            var result = await _pickerItemService.GetPickerItems(PickerItemType.VoortgangSoorten, forceRefresh);

            if (result.Success)
            {
                return result.Result;
            }

            ShowErrorResultIfUnsuccessful(result);
            return new List<Models.View.IPickerItem>();
        }


        protected override Form GetForm()
        {
            return Form;
        }


        public class Parameter
        {
            public int OfferteId { get; set; }
            public int? OfferteVoortgangId { get; set; }

            public FormMode Mode { get; set; }

            public Action<OfferteVoortgang> OnCompletionAction { get; set; }
            /// <summary>
            /// A field rather than a property, unlike the other members.
            /// </summary>
            public Action<int> OnDeletedAction;
        }


        /// <summary>
        /// Fields are looked up by name; Soort uses the key "VoortgangsoortId".
        /// </summary>
        public class OfferteVoortgangForm : Form<OfferteVoortgang>
        {
            public StringFormField Onderwerp => this.GetTypedFormField<StringFormField>(nameof(OfferteVoortgang.Onderwerp));
            public StringFormField Body => this.GetTypedFormField<StringFormField>(nameof(OfferteVoortgang.Body));
            public PickerFormField Soort => GetPickerFormField("VoortgangsoortId");

            public OfferteVoortgangForm(IMvxLanguageBinder textSource) : base(textSource) { }

            protected override void InitializeForm(IMvxLanguageBinder textSource)
            {
                // Soort must have a selection; Onderwerp must be non-empty and at most 500
                // characters; Body has no validators.
                Soort.Refreshable = true;
                Soort.PickerItemType = PickerItemType.VoortgangSoorten;

                Soort.Validators = new List<FormFieldValidator<Models.View.IPickerItem>>
                {
                    FormFieldValidator.NotNullValidator<Models.View.IPickerItem>()
                };

                Onderwerp.Validators = new List<FormFieldValidator<string>>
                {
                    FormFieldValidator.MaxStringLengthValidator(500),
                    FormFieldValidator.EmptyStringValidator()
                };
            }
        }
    }
}
