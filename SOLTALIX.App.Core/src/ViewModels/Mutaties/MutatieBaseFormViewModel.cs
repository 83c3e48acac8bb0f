/*
 * Builds a new booking (Mutatie) made of a list of lines through a form, for the kind of booking
 * held in MutatieSoort. Initialize loads the grootboek accounts for that kind and hides the picker
 * and preselects the account when exactly one comes back. It also applies the server's next-entry
 * defaults: date, boekstuk, and the last counter-account and BTW code. Lines are added or edited
 * in a separate MutatieRegelFormViewModel reached by navigation, whose callbacks update
 * MutatieRegels and the total that the subclass computes. Saving runs PrepareSave (validate, then
 * copy into Mutatie), then SaveCreate through the presentation, then OnSaveCompleted, which closes
 * the screen and passes the saved entry to OnCompletionAction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using AutoMapper;
using SOLTALIX.App.Core.Constants;
using SOLTALIX.App.Core.Constants.Enums;
using SOLTALIX.App.Core.Extensions;
using SOLTALIX.App.Core.Services;
using SOLTALIX.App.Core.ViewModels.BaseTypes;
using SOLTALIX.App.Core.Forms;
using SOLTALIX.App.Core.Forms.Mutaties;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Core.Models.Pickers;
using SOLTALIX.App.Core.Models.View;
using SOLTALIX.App.Core.Presentation.Interfaces;
using SOLTALIX.App.Core.Services.Interfaces;
using SOLTALIX.App.Core.ViewModels.BaseTypes.Enums;
using SOLTALIX.App.Core.ViewModels.OpenPosten;
using SOLTALIX.App.Dto;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Microsoft.AppCenter.Analytics;
using MvvmCross;

namespace SOLTALIX.App.Core.ViewModels.Mutaties
{
    /// <summary>
    /// Subclasses supply the concrete form through BaseForm and the line total through
    /// UpdateMutatieTotal; MutatieSoort must be set before Initialize, because the account search,
    /// the next-entry data and the title all depend on it.
    /// </summary>
    public abstract class MutatieBaseFormViewModel : BaseFormViewModel<Mutatie>
    {
        /// <summary>
        /// Called with the saved entry after this view model has been closed; when it is null,
        /// nothing is notified.
        /// </summary>
        public Action<Mutatie> OnCompletionAction;
        private readonly IUserService _userService;
        private readonly IMutatiePresentation _presentation;
        private readonly IMutatiesService _service;
        private readonly IGrootboekService _grootboekService;
        private readonly IPickerItemService _pickerItemService;
        
        private MvxObservableCollection<MutatieRegel> _mutatieRegels;
        /// <summary>
        /// Default counter-account for the first new line; once lines exist, the last line's value
        /// is used instead.
        /// </summary>
        private int? _lastTegenRekeningId;
        /// <summary>
        /// Default BTW code for the first new line, used the same way as _lastTegenRekeningId.
        /// </summary>
        private string _lastBtwCode;
        /// <summary>
        /// Balance of the selected grootboek account; it stays null while a lookup is running or
        /// when the selected item has no numeric Id.
        /// </summary>
        private double? _currentRekeningSaldo;
        private bool _showGrootboekrekeningen;
        private string _title;
        private bool _btwPlichtig;

        protected abstract BaseMutatieForm BaseForm { get; }

        /// <summary>
        /// Handed unchanged to every line form opened from here.
        /// </summary>
        protected abstract bool IsInclusiefBtw { get; }

        public MutatieSoort MutatieSoort { get; set; }

        protected override bool CanAskForUserFeedback => true;
        protected override string AnalyticsEventForm => AnalyticsEvents.Mutaties.Form;
        protected override Form GetForm()
        {
            return BaseForm;
        }

        public Mutatie Mutatie { get; set; }
        public IMvxAsyncCommand AddMutatieRegelCommand { get; set; }
        public IMvxAsyncCommand<MutatieRegel> EditMutatieRegelCommand { get; set; }
        public IMvxAsyncCommand<MutatieRegel> RemoveMutatieRegelCommand { get; set; }

        /// <summary>
        /// Read from the user settings on each access; it also decides whether
        /// ProcessNextMutatieData fills Boekstuk.
        /// </summary>
        public bool ShowBoekstuk => _userService.LoggedInUser.UserSettings.UseBoekstuk;

        public bool ShowGrootboekrekeningen
        {
            get => _showGrootboekrekeningen;
            set => SetProperty(ref _showGrootboekrekeningen, value);
        }

        public MvxObservableCollection<MutatieRegel> MutatieRegels
        {
            get => _mutatieRegels;
            set => SetProperty(ref _mutatieRegels, value);
        }

        public double? CurrentRekeningSaldo
        {
            get => _currentRekeningSaldo;
            set => SetProperty(ref _currentRekeningSaldo, value);
        }

        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

        public bool BtwPlichtig
        {
            get => _btwPlichtig;
            set => SetProperty(ref _btwPlichtig, value);
        }

        public MutatieBaseFormViewModel(
            IUserService userService,
            IMutatiePresentation mutatiePresentation,
            IMutatiesService mutatiesService,
            IGrootboekService grootboekService,
            IPickerItemService pickerItemService)
        {
            _userService = userService;
            _service = mutatiesService;
            _grootboekService = grootboekService;
            _pickerItemService = pickerItemService;
            _presentation = mutatiePresentation;

            AddMutatieRegelCommand = new MvxAsyncCommand(async () => await AddMutatieRegel());
            EditMutatieRegelCommand = new MvxAsyncCommand<MutatieRegel>(EditMutatieRegel);
            RemoveMutatieRegelCommand = new MvxAsyncCommand<MutatieRegel>(RemoveMutatieRegel);

            // Starting with an empty collection keeps the Count checks in AddMutatieRegel and the
            // copy in PrepareSave from meeting null.
            MutatieRegels = new MvxObservableCollection<MutatieRegel>();
        }

        public override async Task Initialize()
        {
            await base.Initialize();

            // An empty query returns every account for this MutatieSoort; when the search fails,
            // an error is shown and an empty list is returned.
            var grootboekRekeningen = await SearchGrootboekRekeningen(string.Empty);

            // Exactly one account hides the picker. Zero accounts (for example after a failed
            // search) or several accounts show it, since 0 != 1.
            ShowGrootboekrekeningen = grootboekRekeningen?.Count() != 1;
            BtwPlichtig = _userService.LoggedInUser.CurrentAdministratie.IsBtwPlichtig;
            Title = GetTitle();

            var nextMutatieData = await _service.GetNextMutatieData(MutatieSoort);

            // When the call fails, the form fields keep their values and both last-used defaults
            // stay null.
            if (nextMutatieData.Success)
                ProcessNextMutatieData(nextMutatieData.Result);

            // A hidden picker cannot be filled by the user, so the only account is placed in it
            // here.
            if (ShowGrootboekrekeningen == false)
            {
                var rekening = grootboekRekeningen?.FirstOrDefault();
                BaseForm.GrootboekRekening.FormValue = rekening;
            }
        }

        /// <summary>
        /// Fills only the fields the server sent, and Boekstuk only when it is shown; the last-used
        /// ids are overwritten even when the server returns null for them.
        /// </summary>
        public virtual void ProcessNextMutatieData(NextMutatieDataDto nextData)
        {
            if (nextData.Datum.HasValue)
                BaseForm.Datum.FormValue = nextData.Datum;

            if (!string.IsNullOrEmpty(nextData.Boekstuk) && ShowBoekstuk)
                BaseForm.Boekstuk.FormValue = nextData.Boekstuk;

            _lastTegenRekeningId = nextData.GrootboekTegenRekeningId;
            _lastBtwCode = nextData.BtwCode;
        }

        /// <summary>
        /// Must run after the subclass has created BaseForm; without it the grootboek picker has no
        /// search function and no balance lookup on change.
        /// </summary>
        public void InitializeBaseFormFields()
        {
            BaseForm.GrootboekRekening.QueryPickerItemsFunc = SearchGrootboekRekeningen;
            BaseForm.GrootboekRekening.PickerItemType = PickerItemType.MutatieGrootboekRekeningen;
            SetupOnGrootboekRekeningChanged();
        }

        /// <summary>
        /// An invalid form switches on live validation so later edits re-check at once, scrolls to
        /// the first error and returns false, so nothing is saved. A valid form copies its values
        /// and a List snapshot of the lines into Mutatie.
        /// </summary>
        protected override async Task<bool> PrepareSave()
        {
            if (!await BaseForm.Validate())
            {
                BaseForm.SetLiveValidation(true);
                ScrollToFirstError();
                return false;
            }

            BaseForm.UpdateModel(Mutatie);
            Mutatie.MutatieRegels = MutatieRegels.ToList();
            return true;
        }

        /// <summary>
        /// This is the only save path that is used; on failure the error is shown and (false, null)
        /// is returned.
        /// </summary>
        protected override async Task<(bool success, Mutatie result)> SaveCreate()
        {
            var createResult = await _presentation.Create(Mutatie);

            if (createResult.Success)
                return (true, createResult.Result);

            ShowErrorResultIfUnsuccessful(createResult);
            return (false, null);
        }

        /// <summary>
        /// Booked entries are only added; none of the forms edits one.
        /// </summary>
        protected override Task<(bool success, Mutatie result)> SaveEdit() => throw new NotSupportedException();

        protected override async Task OnSaveCompleted(Mutatie mutatie)
        {
            // The screen is closed first, so the callback runs after this view model has left the
            // navigation stack.
            await NavigationService.Close(this);
            OnCompletionAction?.Invoke(mutatie);
        }

        /// <summary>
        /// Each invoice or money kind picks an edit or add text key from FormMode; Memoriaal always
        /// uses the add title.
        /// </summary>
        private string GetTitle()
        {
            switch (MutatieSoort)
            {
                case MutatieSoort.FactuurVerstuurd:
                    return FormMode == FormMode.Edit ? TextSource.GetText("EditFactuurVerstuurd") : TextSource.GetText("AddFactuurVerstuurdTitle");
                case MutatieSoort.FactuurOntvangen:
                    return FormMode == FormMode.Edit ? TextSource.GetText("EditFactuurOntvangen") : TextSource.GetText("AddFactuurOntvangenTitle");
                case MutatieSoort.FactuurbetalingOntvangen:
                    return FormMode == FormMode.Edit ? TextSource.GetText("EditFactuurBetalingOntvangen") : TextSource.GetText("AddFactuurBetalingOntvangenTitle");
                case MutatieSoort.FactuurbetalingVerstuurd:
                    return FormMode == FormMode.Edit ? TextSource.GetText("EditFactuurBetalingVerstuurd") : TextSource.GetText("AddFactuurBetalingVerstuurdTitle");
                case MutatieSoort.GeldOntvangen:
                    return FormMode == FormMode.Edit ? TextSource.GetText("EditGeldOntvangenTitle") : TextSource.GetText("AddGeldOntvangenTitle");
                case MutatieSoort.GeldUitgegeven:
                    return FormMode == FormMode.Edit ? TextSource.GetText("EditGeldUitgegevenTitle") : TextSource.GetText("AddGeldUitgegevenTitle");
                case MutatieSoort.Memoriaal:
                    return TextSource.GetText("AddMemoriaalTitle");
                default:
                    return "TODO add title";
            }
        }

        private async Task AddMutatieRegel()
        {
            // Caps an entry at 100 lines: the 101st attempt only shows an alert.
            if (MutatieRegels.Count >= 100)
            {
                UserDialogs.Alert(TextSource.GetText("MutatieRegelLimit"));

                return;
            }

            // Defaults come from the last line when one exists, otherwise from the next-entry
            // data. For example, with two lines whose last has TegenrekeningId 7 the default is 7,
            // and with no lines it is _lastTegenRekeningId. BTW options are offered only to
            // BTW-liable administrations and never for Memoriaal.
            var param = new MutatieRegelFormViewModel.Parameter
            {
                OnCompletionAction = OnMutatieRegelCreated,
                Soort = MutatieSoort,
                LastGrootboekTegenrekeningId = MutatieRegels.Count != 0 ? MutatieRegels.LastOrDefault()?.TegenrekeningId : _lastTegenRekeningId,
                MutatieDatum = BaseForm.Datum.FormValue,
                IsInclusiefBtw = IsInclusiefBtw,
                HasBtwOptions = _userService.LoggedInUser.CurrentAdministratie.IsBtwPlichtig && MutatieSoort != MutatieSoort.Memoriaal,
                LastBtwCodeId = MutatieRegels.Count >= 1 ? MutatieRegels.LastOrDefault()?.BtwCode : _lastBtwCode
            };

            await NavigationService.Navigate<MutatieRegelFormViewModel, MutatieRegelFormViewModel.Parameter>(param);
        }

        private void OnMutatieRegelCreated(MutatieRegel mutatieRegel)
        {
            // Index is set from the count before adding, so the first line gets 1 and the second
            // gets 2.
            mutatieRegel.Index = MutatieRegels.Count + 1;

            MutatieRegels.Add(mutatieRegel);
            _lastTegenRekeningId = mutatieRegel.TegenrekeningId;

            UpdateMutatieTotal();
            // ScrollToBottomCommand may be null, in which case no scrolling happens.
            ScrollToBottomCommand?.Execute();
        }

        /// <summary>
        /// The existing line object is passed to the line form, and the callback ignores the line
        /// it gets back and only recomputes the total, so the collection keeps the same object. No
        /// default counter-account or BTW code is sent here.
        /// </summary>
        private async Task EditMutatieRegel(MutatieRegel regel)
        {
            var param = new MutatieRegelFormViewModel.Parameter
            {
                MutatieRegel = regel,
                OnCompletionAction = updatedRegel => UpdateMutatieTotal(),
                Soort = MutatieSoort,
                MutatieDatum = BaseForm.Datum.FormValue,
                IsInclusiefBtw = IsInclusiefBtw,
                HasBtwOptions =  _userService.LoggedInUser.CurrentAdministratie.IsBtwPlichtig && MutatieSoort != MutatieSoort.Memoriaal
            };

            await NavigationService.Navigate<MutatieRegelFormViewModel, MutatieRegelFormViewModel.Parameter>(param);
        }

        /// <summary>
        /// Called after every add, edit and remove of a line.
        /// </summary>
        protected abstract Task UpdateMutatieTotal();

        private async Task RemoveMutatieRegel(MutatieRegel regel)
        {
            // After removal the remaining lines are renumbered from 0 in their current order; for
            // example, removing the first of three leaves indices 0 and 1.
            MutatieRegels.Remove(regel);

            if (MutatieRegels.Count > 0)
            {
                for (var i = 0; i < MutatieRegels.Count; i++)
                {
                    MutatieRegels[i].Index = i;
                }
            }

            await UpdateMutatieTotal();
        }

        private void SetupOnGrootboekRekeningChanged()
        {
            // Assigning the handler replaces any handler set earlier on that field.
            BaseForm.GrootboekRekening.OnValueChanged = async () => await OnGrootboekRekeningChanged();
        }

        private async Task OnGrootboekRekeningChanged()
        {
            // Clearing the balance first keeps the previous account's balance from showing while
            // the lookup runs or when the new Id is null or not numeric.
            CurrentRekeningSaldo = null;

            if (int.TryParse(BaseForm.GrootboekRekening.FormValue?.Id, out var rekeningId))
            {
                var rekeningInfo = await _grootboekService.GetGrootboekSaldo(rekeningId);
                // A null balance from the service is shown as 0.
                CurrentRekeningSaldo = rekeningInfo.Item3 ?? 0;
            }
        }

        private async Task<IEnumerable<IPickerItem>> SearchGrootboekRekeningen(string query)
        {
            var serviceResult = await _pickerItemService.SearchMutatieGrootboekRekeningen(MutatieSoort, query);

            if (serviceResult.Success)
                return serviceResult.Result;

            // An empty list is returned, not null, so callers can count and enumerate the result
            // without a check.
            ShowErrorResultIfUnsuccessful(serviceResult);
            return new List<IPickerItem>();
        }
    }
}
