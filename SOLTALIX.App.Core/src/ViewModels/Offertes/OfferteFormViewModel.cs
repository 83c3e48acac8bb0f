/*
 * Drives the screen for creating or editing an Offerte and its lines. The constructor builds the
 * form and commands. Prepare then stores the navigation parameter, mode and BTW liability, and
 * Initialize reads those: it loads three pickers in parallel, then either fills the form from the
 * given Offerte or sets defaults for a new one. Saving runs through the base class: PrepareSave
 * validates and copies the form into Offerte, SaveCreate or SaveEdit calls the presentation, and
 * OnSaveCompleted closes the screen and hands back the result. Lines are added and edited in
 * FactuurRegelFormViewModel through callbacks, and each change renumbers the lines or recalculates
 * the totals held on Offerte.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SOLTALIX.App.Core.Constants;
using SOLTALIX.App.Core.Constants.Enums;
using SOLTALIX.App.Core.ZaldelixPermissions;
using SOLTALIX.App.Core.Exceptions;
using SOLTALIX.App.Core.Forms;
using SOLTALIX.App.Core.Forms.Helpers;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Core.Models.Pickers;
using SOLTALIX.App.Core.Models.View;
using SOLTALIX.App.Core.Presentation.Interfaces;
using SOLTALIX.App.Core.Services;
using SOLTALIX.App.Core.Services.Interfaces;
using SOLTALIX.App.Core.TextProviders;
using SOLTALIX.App.Core.Utils;
using SOLTALIX.App.Core.ViewModels.BaseTypes;
using SOLTALIX.App.Core.ViewModels.BaseTypes.Enums;
using SOLTALIX.App.Core.ViewModels.Facturen;
using SOLTALIX.App.Core.ViewModels.Relaties;
using SOLTALIX.App.Core.Wrappers.Interfaces;
using MvvmCross.Commands;
using MvvmCross.Localization;
using MvvmCross.Presenters.Hints;
using MvvmCross.ViewModels;
using InclusiefExclusiefBtw = SOLTALIX.App.Core.Models.Enums.InclusiefExclusiefBtw;

namespace SOLTALIX.App.Core.ViewModels.Offertes
{
    [PermissionRequired(PermissionKey.Offertes, PermissionType.Create, PermissionType.Update)]
    public class OfferteFormViewModel :
        BaseFormViewModel<Models.Offerte>, IMvxViewModel<OfferteFormViewModel.Parameter>
    {
        private readonly IPickerItemService _pickerItemService;
        private readonly IUserService _userService;
        private readonly IOffertesPresentation _presentation;
        private readonly IPreferences _preferences;

        /// <summary>
        /// Set in Prepare; holds the Offerte to edit and the callback to run after a successful
        /// save.
        /// </summary>
        private Parameter _parameter;

        private OfferteForm _form;

        /// <summary>
        /// Null until the first line is added; AddRegel creates it on demand.
        /// </summary>
        private MvxObservableCollection<ProductDienstRegel> _offerteRegels;

        public class Parameter
        {
            /// <summary>
            /// Invoked with the saved Offerte, after this screen has been closed.
            /// </summary>
            public Action<Models.Offerte> OnCompletionAction { get; set; }
            public Models.Offerte Offerte { get; set; }
            public FormMode FormMode { get; set; }
        }

        protected override bool CanAskForUserFeedback => true;
        protected override string AnalyticsEventForm => AnalyticsEvents.Offerte.Form;

        protected override Forms.Form GetForm()
        {
            return Form;
        }

        public override IMvxLanguageBinder TextSource => new EbLanguageBinder("SOLTALIX.App", "Offertes");

        public string Title => FormMode == FormMode.Edit ? TextSource.GetText("EditTitle") : TextSource.GetText("AddTitle");
        /// <summary>
        /// Lines can only be managed while creating; edit mode hides them.
        /// </summary>
        public bool ShowOfferteRegels => FormMode != FormMode.Edit;
        public Models.Offerte Offerte { get; private set; }
        /// <summary>
        /// Picker ids are the enum's decimal value, the same string that ((int)x).ToString()
        /// produces elsewhere in this class, so this compares against the inclusive option's id.
        /// </summary>
        public bool IsInclusiefBtw => Form.InclusiefExclusiefBtw.FormValue?.Id == InclusiefExclusiefBtw.InclusiefBtw.ToString("D");
        /// <summary>
        /// Copied from the current administratie in Prepare. When false, saving forces exclusive
        /// BTW and the stored inclusive preference is not applied.
        /// </summary>
        public bool BtwPlichtig { get; private set; }
        public IMvxAsyncCommand AddRegelCommand { get; set; }
        public IMvxAsyncCommand<ProductDienstRegel> RegelSelectedCommand { get; set; }
        /// <summary>
        /// Lets a view trigger renumbering after the user reorders lines.
        /// </summary>
        public Action DidChangeOfferteRegelsOrder { get; set; }

        public OfferteForm Form
        {
            get => _form;
            set
            {
                SetProperty(ref _form, value);
            }
        }

        public MvxObservableCollection<ProductDienstRegel> OfferteRegels
        {
            get => _offerteRegels;
            set
            {
                SetProperty(ref _offerteRegels, value);
            }
        }

        public OfferteFormViewModel(IPickerItemService pickerItemService, IUserService userService, IOffertesPresentation presentation, IPreferences preferences)
        {
            _pickerItemService = pickerItemService;
            _userService = userService;
            _presentation = presentation;
            _preferences = preferences;

            AddRegelCommand = new MvxAsyncCommand(async () => await OpenAddRegelViewModel());
            RegelSelectedCommand = new MvxAsyncCommand<ProductDienstRegel>(async regel => await RegelSelected(regel));
            DidChangeOfferteRegelsOrder = () => UpdateOfferteRegelsVolgorde();

            // Built here rather than in Initialize, so Form and its picker callbacks exist before
            // Prepare and Initialize run.
            CreateForm();
        }

        public override async Task Initialize()
        {
            // An empty Offerte gives UpdateOfferteTotals a target in create mode; edit mode
            // replaces it below.
            Offerte = new Models.Offerte { };

            // Lists are loaded before the SetSelectedById calls and PickerItems checks below, so
            // those calls work on loaded items.
            await Task.WhenAll(
                Form.InBehandelingBij.RefreshPickerItems(),
                Form.Status.RefreshPickerItems(),
                Form.Sjabloon.RefreshPickerItems());

            // The handler is required only when there is at least one user to choose from; with an
            // empty list the field stays optional.
            if (Form.InBehandelingBij.PickerItems.Any())
            {
                Form.InBehandelingBij.Validators = new List<FormFieldValidator<IPickerItem>>
                {
                    FormFieldValidator.NotNullValidator<IPickerItem>(),
                };
            }


            if (FormMode == FormMode.Edit)
            {
                Offerte = _parameter.Offerte;
                // The BTW picker is set separately from UpdateForm, using the enum's integer value
                // as the item id.
                Form.UpdateForm(_parameter.Offerte);

                var inclusiefExclusiefBtw = _parameter.Offerte.InclusiefExclusiefBtw;
                Form.InclusiefExclusiefBtw.SetSelectedById(((int)inclusiefExclusiefBtw).ToString(), true);
                // FormMode was set in Prepare; raising the change here updates views bound to
                // ShowOfferteRegels.
                await RaisePropertyChanged(() => ShowOfferteRegels);
            }
            else
            {
                await SetNextAndDefaultData();
            }
        }

        /// <summary>
        /// Runs before Initialize and supplies the mode and the Offerte that Initialize depends on.
        /// </summary>
        public void Prepare(Parameter parameter)
        {
            _parameter = parameter;
            FormMode = parameter.FormMode;
            BtwPlichtig = _userService.LoggedInUser.CurrentAdministratie.IsBtwPlichtig;
        }


        protected override async Task<bool> PrepareSave()
        {
            // On failure, live validation is switched on so fields recheck as the user edits, and
            // the view scrolls to the first error.
            if (!await Form.Validate())
            {
                Form.SetLiveValidation(true);
                ScrollToFirstError();
                return false;
            }

            // Administraties that are not BTW-liable always save as exclusive, whatever the picker
            // shows. This must happen before UpdateModel copies the choice into the model.
            if (!BtwPlichtig)
            {
                Form.InclusiefExclusiefBtw.SetSelectedById(((int)InclusiefExclusiefBtw.ExclusiefBtw).ToString(), true);
            }

            Form.UpdateModel(Offerte);
            // Lines are not a form field, so the collection is attached to the model separately.
            Offerte.OfferteRegels = OfferteRegels;

            return true;
        }

        /// <summary>
        /// On success, the saved BTW mode is remembered for the next new offer. On failure, the
        /// error is shown and (false, null) is returned.
        /// </summary>
        protected override async Task<(bool success, Models.Offerte result)> SaveCreate()
        {
            var result = await _presentation.Create(Offerte);
            if (result.Success)
            {
                SetInclusiefPreference(result.Result.InclusiefExclusiefBtw);

                return (true, result.Result);
            }

            ShowErrorResultIfUnsuccessful(result);

            return (false, null);
        }

        /// <summary>
        /// Same flow as SaveCreate, but through Update.
        /// </summary>
        protected override async Task<(bool success, Models.Offerte result)> SaveEdit()
        {
            var result = await _presentation.Update(Offerte);
            if (result.Success)
            {
                SetInclusiefPreference(result.Result.InclusiefExclusiefBtw);

                return (true, result.Result);
            }

            ShowErrorResultIfUnsuccessful(result);

            return (false, null);
        }

        protected override async Task OnSaveCompleted(Models.Offerte offerte)
        {
            // The completion callback runs only after the close has been awaited.
            await NavigationService.Close(this);
            _parameter?.OnCompletionAction?.Invoke(offerte);
        }

        private async Task SetNextAndDefaultData()
        {
            if (!IsInEditMode)
            {
                Form.OfferteNummer.FormValue = await _presentation.GetNextData();
                // Defaults to the logged-in user. If that id is not in the list, FormValue stays
                // null and the first user is taken instead; with an empty list the id passed is
                // null.
                Form.InBehandelingBij.SetSelectedById(_userService.LoggedInUser.Id.ToString(), true);
                if (Form.InBehandelingBij.FormValue == null)
                {
                    Form.InBehandelingBij.SetSelectedById(Form.InBehandelingBij.PickerItems.FirstOrDefault()?.Id, true);
                }

                Form.Status.SetSelectedById(Form.Status.PickerItems.FirstOrDefault()?.Id, true);
                Form.Sjabloon.SetSelectedById(Form.Sjabloon.PickerItems.FirstOrDefault()?.Id, true);

                Form.Datum.FormValue = DateTime.UtcNow;
                // AddMonths clamps to the month's end, so an offer dated 31 January expires on 28
                // or 29 February.
                Form.Vervaldatum.FormValue = DateTime.UtcNow.AddMonths(1);

                // A missing preference reads as false, so the first offer defaults to exclusive;
                // inclusive is restored only for BTW-liable administraties.
                if (_preferences.Get("LastOfferteOrFactuurInclusiefBtw", false) && BtwPlichtig)
                {
                    Form.InclusiefExclusiefBtw.SetSelectedById(((int)InclusiefExclusiefBtw.InclusiefBtw).ToString(), true);
                }
                else
                {
                    Form.InclusiefExclusiefBtw.SetSelectedById(((int)InclusiefExclusiefBtw.ExclusiefBtw).ToString(),
                        true);
                }

                await RaisePropertyChanged(() => IsInclusiefBtw);
            }
        }

        /// <summary>
        /// Shows any failure to the user but returns result.Result in both cases.
        /// </summary>
        private async Task<IList<PickerItem>> GetPickerItems(Constants.Enums.PickerItemType type, bool forceRefresh)
        {
            var result = await _pickerItemService.GetPickerItems(type, forceRefresh);

            ShowErrorResultIfUnsuccessful(result);

            return result.Result;
        }

        private Task OpenAddRegelViewModel()
        {
            // The line editor receives the current BTW mode and offer date. An empty date becomes
            // DateTime.MinValue through GetValueOrDefault, and the BTW picker must hold an enum
            // item or the EnumValue read throws.
            var parameter = new FactuurRegelFormViewModel.Parameter
            {
                OnCompletionAction = async offerteRegel => await AddRegel(offerteRegel),
                FactuurInclusiefBtwSetting = (Form.InclusiefExclusiefBtw?.FormValue as EnumPickerItem<InclusiefExclusiefBtw>).EnumValue,
                FactuurDatum = Form.Datum.FormValue.GetValueOrDefault(),
                IsOfferteRegel = true
            };

            return NavigationService.Navigate<FactuurRegelFormViewModel, FactuurRegelFormViewModel.Parameter>(
                    parameter);
        }

        private async Task AddRegel(ProductDienstRegel offerteRegel)
        {
            OfferteRegels ??= new MvxObservableCollection<ProductDienstRegel>();
            // New lines take the next 1-based position, matching the numbering used when
            // reordering.
            var volgorde = OfferteRegels.Count() + 1;
            // For example, with two existing lines the new line gets Volgorde "3".
            offerteRegel.Volgorde = $"{volgorde}";
            OfferteRegels.Add(offerteRegel);
            // Totals are recalculated before the change notification, so views see amounts that
            // include the new line.
            await UpdateOfferteTotals();
            await RaisePropertyChanged(() => OfferteRegels);
            ScrollToBottomCommand?.Execute();
        }

        /// <summary>
        /// Recalculates from all current lines using the picker's BTW mode. The picker must have a
        /// selection, because its Id is read without a null check. On failure, the previous totals
        /// stay on Offerte.
        /// </summary>
        private async Task UpdateOfferteTotals()
        {
            var totalResult = await TotalsPresentationHelper.CalculateFactuurTotals(
                                  Form.InclusiefExclusiefBtw.FormValue.Id == InclusiefExclusiefBtw.InclusiefBtw.ToString("D") ? InclusiefExclusiefBtw.InclusiefBtw : InclusiefExclusiefBtw.ExclusiefBtw,
                                  OfferteRegels);

            if (!totalResult.Success)
            {
                ShowErrorResultIfUnsuccessful(totalResult);
                return;
            }

            var totals = totalResult.Result;

            Offerte.TotalsRows = totals.TotalsRows;
            Offerte.BedragExclusief = totals.TotaalExclusiefBtw;
            Offerte.BedragInclusief = totals.TotaalInclusiefBtw;

            await RaisePropertyChanged(() => Offerte);
        }

        public void UpdateOfferteRegelsVolgorde()
        {
            var newOfferteRegels = new MvxObservableCollection<ProductDienstRegel>();
            for (var i = 0; i < OfferteRegels.Count; i++)
            {
                var offerteRegel = OfferteRegels[i];
                offerteRegel.Volgorde = $"{i + 1}";
                newOfferteRegels.Add(offerteRegel);
            }

            // Assigning a new collection instance lets SetProperty raise a change for
            // OfferteRegels, which editing Volgorde in place would not do.
            OfferteRegels = newOfferteRegels;
        }

        private async Task RegelSelected(ProductDienstRegel offerteRegel)
        {
            // The line is passed by reference. The completion callback ignores its argument and
            // recalculates totals from OfferteRegels, and the date is passed without its time
            // part.
            var parameter = new FactuurRegelFormViewModel.Parameter
            {
                FactuurRegel = offerteRegel,
                OnCompletionAction = async regel =>
                {
                    await UpdateOfferteTotals();
                },
                OnDeleteAction = async () =>
                {
                    await RemoveRegel(offerteRegel);
                },
                FactuurInclusiefBtwSetting = (Form.InclusiefExclusiefBtw?.FormValue as EnumPickerItem<InclusiefExclusiefBtw>).EnumValue,
                FactuurDatum = Form.Datum.FormValue.GetValueOrDefault().Date,
                IsOfferteRegel = true
            };

            await NavigationService.Navigate<FactuurRegelFormViewModel, FactuurRegelFormViewModel.Parameter>(parameter);
        }

        private async Task RemoveRegel(ProductDienstRegel regel)
        {
            // Renumbering follows the removal so positions stay contiguous, and totals are
            // recalculated after that.
            OfferteRegels.Remove(regel);
            UpdateOfferteRegelsVolgorde();
            await UpdateOfferteTotals();
        }

        private void CreateForm()
        {
            Form = new OfferteForm(TextSource);
            // Relaties are searched per query instead of being loaded as a full list.
            Form.Relatie.QueryPickerItemsFunc = SearchRelaties;
            // Adding a new relatie from the picker is offered only with create permission on
            // Relaties.
            Form.Relatie.AddItemAllowed = PermissionChecker.HasPermission(PermissionKey.Relaties, PermissionType.Create);
            Form.Relatie.AddItemAction = OpenAddRelatieViewModel;
            // Replaces the picker with an enum field that starts on inclusive BTW; for new offers,
            // SetNextAndDefaultData then selects the mode from the stored preference.
            Form.InclusiefExclusiefBtw = FormFieldHelper.EnumFormField(TextSource.GetText("InclusiefExclusiefBtw"), SharedTextSource,
                InclusiefExclusiefBtw.InclusiefBtw);

            // Switching the BTW mode recalculates totals for the existing lines and updates
            // IsInclusiefBtw.
            Form.InclusiefExclusiefBtw.OnValueChanged = async () => { await UpdateOfferteTotals(); await RaisePropertyChanged(() => IsInclusiefBtw); };
            Form.InBehandelingBij.RefreshPickerItemsFunc = async forceRefresh => await GetPickerItems(Constants.Enums.PickerItemType.Users, forceRefresh);
            Form.Status.RefreshPickerItemsFunc = async forceRefresh => await GetPickerItems(Constants.Enums.PickerItemType.Offertestatussen, forceRefresh);
            Form.Sjabloon.RefreshPickerItemsFunc = async forceRefresh => await GetPickerItems(Constants.Enums.PickerItemType.OfferteSjablonen, forceRefresh);
        }

        private async Task<IEnumerable<IPickerItem>> SearchRelaties(string query)
        {
            var result = await _pickerItemService.SearchPickerItems(Constants.Enums.PickerItemType.Relaties, query);

            if (result.Success)
            {
                return result.Result;
            }

            ShowErrorResultIfUnsuccessful(result);
            // Returns an empty list instead of null on failure, after showing the error.
            return new List<IPickerItem>();
        }

        private async Task OpenAddRelatieViewModel()
        {
            await PickerItemConfig.OpenAddRelatieViewModel(async (relatie, isLid) =>
            {
                // A null relatie leaves the form unchanged.
                if (relatie != null)
                {
                    // Pops back to this screen first, then selects the new relatie, shown by its
                    // Bedrijf name.
                    await NavigationService.ChangePresentation(new MvxPopPresentationHint(typeof(OfferteFormViewModel)));
                    Form.Relatie.FormValue = new PickerItem() { Id = relatie.Id.ToString(), DisplayName = relatie.Bedrijf};
                }
            });
        }

        /// <summary>
        /// Stores whether the saved offer was inclusive; SetNextAndDefaultData reads this key when
        /// the next new offer is set up.
        /// </summary>
        private void SetInclusiefPreference(InclusiefExclusiefBtw inclusiefExclusiefBtw)
        {
            var value = inclusiefExclusiefBtw == InclusiefExclusiefBtw.InclusiefBtw;
            _preferences.Set("LastOfferteOrFactuurInclusiefBtw", value);
        }
    }
}
