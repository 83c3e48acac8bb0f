/*
 * Shows one relatie, or one lid, in detail. Prepare stores the id and the lid flag and, for a lid,
 * swaps in the leden presentation, so it must run before Initialize reads that id.
 * InitializeDataTask fetches the full details and the mailing lists, then maps the relatie into a
 * Details model. UpdateRelatieDetails tailors that model in place: it relabels items, drops fields
 * that don't apply to particulieren, leden or relaties without a SEPA mandate, and appends custom
 * fields. Edit and Delete go through the same presentation and disable both actions while they
 * run. After an edit, the mapping and tailoring are rebuilt from the edited relatie.
 */
using AutoMapper;
using SOLTALIX.App.Core.ZaldelixPermissions;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Core.Observables.Details;
using SOLTALIX.App.Core.Presentation.BaseTypes;
using SOLTALIX.App.Core.Presentation.Interfaces;
using SOLTALIX.App.Core.Services.Interfaces;
using SOLTALIX.App.Core.Utils;
using SOLTALIX.App.Core.ViewModels.BaseTypes;
using MvvmCross.Commands;
using MvvmCross.Localization;
using MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;

namespace SOLTALIX.App.Core.ViewModels.Relaties
{
    [PermissionRequired(PermissionKey.Relaties, PermissionType.View)]
    public class RelatieDetailsViewModel : RefreshViewModelBase, IMvxViewModel<RelatieDetailsViewModel.Parameters>
    {
        #region Private Fields

        /// <summary>
        /// Kept only so Prepare can replace Presentation with it when the navigation parameter
        /// marks a lid.
        /// </summary>
        private readonly ILedenPresentation _ledenPresentation;
        private readonly IUserService _userService;
        private readonly IMapper _mapper;

        /// <summary>
        /// Set once in Prepare; every fetch, the edit parameter and the mailing-list lookup use
        /// this id.
        /// </summary>
        private int _relatieId;
        /// <summary>
        /// Decides which fields UpdateRelatieDetails removes or relabels, and is passed on to the
        /// edit form.
        /// </summary>
        private bool _isLid;
        private Relatie _selectedRelatie;
        private Details _details;
        /// <summary>
        /// Starts as an empty list, so when the presentation supplies no custom fields
        /// GetCustomFieldSection returns an empty section and nothing is added.
        /// </summary>
        private IList<RelatieCustomField> _customFields;
        private IList<MailingLijst> _mailingLijsten;

        #endregion

        #region Inherited Presentation

        /// <summary>
        /// Holds the constructor's relatie presentation until Prepare may replace it with the leden
        /// presentation. All data calls and the CanEdit/CanDelete toolbar checks go through
        /// whichever one is set.
        /// </summary>
        public IRelatieBasePresentation Presentation { get; set; }

        #endregion

        #region Commands

        public IMvxCommand RefreshCommand { get; private set; }

        public IMvxAsyncCommand EmailCommand { get; private set; }

        public IMvxCommand CallCommand { get; private set; }

        public IMvxAsyncCommand MessageCommand { get; private set; }

        public IMvxAsyncCommand EditRelatieCommand { get; private set; }

        public IMvxAsyncCommand DeleteRelatieCommand { get; private set; }

        #endregion

        #region Properties

        public Relatie SelectedRelatie
        {
            get => _selectedRelatie;
            set
            {
                SetProperty(ref _selectedRelatie, value);
                // HasContactOptions is derived from the relatie, so it is raised on every
                // assignment, including assignments of the same value.
                RaisePropertyChanged(nameof(HasContactOptions));
            }
        }

        /// <summary>
        /// False while no relatie has been loaded.
        /// </summary>
        public bool HasContactOptions => _selectedRelatie?.HasContactOptions ?? false;

        /// <summary>
        /// The lifted negation yields null when there are no sections, and ?? turns that into
        /// false. With a last section whose Even is false the result is true; with Even true it is
        /// false.
        /// </summary>
        public bool MailingLijstEven => !Details?.Sections?.LastOrDefault()?.Even ?? false;

        /// <inheritdoc />
        public override IMvxLanguageBinder TextSource { get; } = new MvxLanguageBinder("SOLTALIX.App", "Relatie");

        public Details Details
        {
            get => _details;
            set => SetProperty(ref _details, value);
        }

        public IList<MailingLijst> MailingLijsten
        {
            get => _mailingLijsten;
            set => SetProperty(ref _mailingLijsten, value);
        }

        #endregion

        #region Constructor

        public RelatieDetailsViewModel(
            IRelatiePresentation presentation,
            ILedenPresentation ledenPresentation,
            IUserService userService,
            IMapper mapper)
        {
            _ledenPresentation = ledenPresentation;
            _userService = userService;
            _mapper = mapper;

            Presentation = presentation;
            _customFields = new List<RelatieCustomField>();

            // The async work is wrapped in a plain MvxCommand, so the command itself does not
            // await the refresh.
            RefreshCommand = new MvxCommand(async () => await InitializeData());
            EmailCommand = new MvxAsyncCommand(EmailRelatie);
            CallCommand = new MvxCommand(CallRelatie);
            MessageCommand = new MvxAsyncCommand(MessageRelatie);
        }

        /// <summary>
        /// Only a lid changes the presentation; otherwise the relatie presentation from the
        /// constructor stays in use.
        /// </summary>
        public void Prepare(Parameters parameter)
        {
            _relatieId = parameter.RelatieId;
            _isLid = parameter.IsLid;

            if (parameter.IsLid)
            {
                Presentation = _ledenPresentation;
            }
        }

        #endregion

        #region Overrides

        protected override IList<IMvxCommand> InitializeCommands()
        {
            var commands = base.InitializeCommands();

            // Both commands share the CanExecuteActions guard, which Edit and Delete switch off
            // while they run so neither can start twice.
            EditRelatieCommand = new MvxAsyncCommand(async () => await Edit(), () => CanExecuteActions);
            DeleteRelatieCommand = new MvxAsyncCommand(async () => await Delete(), () => CanExecuteActions);

            commands.Add(DeleteRelatieCommand);
            commands.Add(EditRelatieCommand);

            return commands;
        }

        public override async Task Initialize()
        {
            // Sets the relatie from the presentation cache through the property, which also raises
            // HasContactOptions.
            var result = await Presentation.GetFromCache(_relatieId, false);
            SelectedRelatie = result.Result;

            // A null list from the presentation leaves the earlier list in place, which starts out
            // empty.
            if (Presentation.CustomFields != null)
                _customFields = Presentation.CustomFields;

            await base.Initialize();
        }

        protected override async Task InitializeDataTask()
        {
            // On an unsuccessful result nothing is changed, and the relatie set from the cache
            // stays shown.
            var result = await Presentation.GetDetails(_relatieId);
            if (result.Success)
            {
                // Mailing lists are loaded before the relatie is replaced. A failure there only
                // shows an error and does not stop the details from updating.
                await GetMailingLijst();

                SelectedRelatie = result.Result;
                await RaisePropertyChanged(nameof(HasContactOptions));
                // Details is rebuilt from the relatie each time, so the removals in
                // UpdateRelatieDetails work on a fresh model rather than on one already trimmed.
                Details = _mapper.Map<Details>(SelectedRelatie);

                UpdateRelatieDetails();
            }
        }

        protected override void InitializeToolbarItems()
        {
            // Disallowed actions become null entries that are filtered out below. With only
            // CanDelete true, the toolbar ends up with just the delete item.
            var toolbarItemConfigs = new List<ToolbarItemConfig>
            {
                Presentation.CanEdit
                    ? new ToolbarItemConfig
                    {
                        Name = SharedTextSource.GetText("Edit"),
                        Icon = "edit_icon",
                        Command = EditRelatieCommand
                    }
                    : null,
                Presentation.CanDelete
                    ? new ToolbarItemConfig
                    {
                        Name = SharedTextSource.GetText("Delete"),
                        Icon = "delete_icon",
                        Command = DeleteRelatieCommand
                    }
                    : null
            };

            var items = toolbarItemConfigs.Where(i => i != null).ToList();

            // Clearing first keeps repeated calls from duplicating toolbar items.
            ToolbarItems.Clear();
            ToolbarItems.AddRange(items);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Builds one section holding only the custom fields that have a non-blank value. For
        /// example, with three defined fields of which one is filled, the section gets one item
        /// labelled with that field's name.
        /// </summary>
        private DetailsSection GetCustomFieldSection()
        {
            var section = new DetailsSection
            {
                Header = TextSource.GetText("CustomFields")
            };

            foreach (var customField in _customFields)
            {
                // Values are matched to field definitions by Index. When there are no values, or
                // no value with that index, the lookup gives null and the field is skipped by the
                // blank check.
                var customFieldValue = SelectedRelatie.CustomFieldValues?.FirstOrDefault(x => x.Index == customField.Index);
                if (string.IsNullOrWhiteSpace(customFieldValue?.Value))
                    continue;

                section.DetailItems.Add(new DetailItem
                {
                    Label = customField.Name,
                    Value = customFieldValue.Value
                });
            }

            return section;
        }

        private void UpdateRelatieDetails()
        {
            // Sections and items are found by the literal headers and property names the mapping
            // produces, so a changed header or property name makes a lookup come back empty.
            var mailHerken = Details.Sections.FirstOrDefault(s => s.Header == "Mail & Herken");
            var menhHerkenItem = mailHerken.DetailItems.FirstOrDefault(i => i.PropertyName == "MenHAllowHerken");
            var menhMailItem = mailHerken.DetailItems.FirstOrDefault(i => i.PropertyName == "MenHAllowMail");

            var administratieId = _userService.LoggedInUser.CurrentAdministratie.Id;
            menhHerkenItem.Label = $"1{administratieId}herken@mail.example";
            menhMailItem.Label = $"1{administratieId}@mail.example";

            // The naam section is the one with no header.
            var naamSection = Details.Sections.FirstOrDefault(s => string.IsNullOrEmpty(s.Header));

            // A company relatie, not a lid, with no contactpersoon has its Geslacht item removed.
            if (!_isLid && SelectedRelatie.BedrijfOfParticulier == BedrijfParticulier.Bedrijf && string.IsNullOrWhiteSpace(SelectedRelatie.Contactpersoon) && naamSection != null)
            {
                var geslacht = naamSection.DetailItems.FirstOrDefault(i => i.PropertyName == "Geslacht");

                if (geslacht != null)
                    naamSection.DetailItems.Remove(geslacht);
            }

            var betaalgegevensSection = Details.Sections.FirstOrDefault(s => s.Header == "Betaalgegevens");

            // Without a SEPA mandate, the mandate date, id and type fields have no meaning and are
            // removed. They are matched by Relatie property names, so renaming those
            // properties keeps this list in step.
            if (!SelectedRelatie.HasSepaMachtiging && betaalgegevensSection != null)
            {
                // Matched against item PropertyName through nameof, so renaming those Relatie
                // properties keeps this list in step.
                string[] sepaFields =
                {
                    nameof(Relatie.SepaMachtigingDatumOndertekening),
                    nameof(Relatie.SepaMachtigingId),
                    nameof(Relatie.SepaMachtigingSoort)
                };

                foreach (var sepaField in sepaFields)
                {
                    var detailItem = betaalgegevensSection.DetailItems.FirstOrDefault(i => i.PropertyName == sepaField);
                    if (detailItem != null)
                        betaalgegevensSection.DetailItems.Remove(detailItem);
                }
            }

            // For a lid, the address section gets a new header, the particulier/bedrijf choice is
            // removed, and the Code item is shown as the lid number.
            if (_isLid)
            {
                var particulierBedrijfDetailField = naamSection.DetailItems.FirstOrDefault(i => i.PropertyName == "BedrijfOfParticulier");
                var codeDetailField = naamSection.DetailItems.FirstOrDefault(i => i.PropertyName == "Code");
                var addressSection = Details.Sections.FirstOrDefault(s => s.Header == "Vestigingsadres");
                if (addressSection != null)
                    addressSection.Header = TextSource.GetText("Adresgevens");


                if (particulierBedrijfDetailField != null)
                    naamSection.DetailItems.Remove(particulierBedrijfDetailField);

                codeDetailField.Label = TextSource.GetText("Lidnummer");
            }

            // Particulieren and leden lose the company-only items, and the Bedrijf item is
            // relabelled as the name.
            if (SelectedRelatie.BedrijfOfParticulier == BedrijfParticulier.Particulier || _isLid)
            {
                var kvkDetailItem = naamSection.DetailItems.FirstOrDefault(i => i.PropertyName == "KvkNummer");
                var contactPersoonDetailItem = naamSection.DetailItems.FirstOrDefault(i => i.PropertyName == "Contactpersoon");
                // The betaalgegevens section may be absent, so the BTW lookup is null-conditional.
                var btwDetailItem = betaalgegevensSection?.DetailItems.FirstOrDefault(i => i.PropertyName == "BtwNummer");
                var bedrijfFieldDetailItem = naamSection.DetailItems.FirstOrDefault(i => i.PropertyName == "Bedrijf");

                bedrijfFieldDetailItem.Label = TextSource.GetText("Naam");

                if (kvkDetailItem != null)
                    naamSection.DetailItems.Remove(kvkDetailItem);

                if (contactPersoonDetailItem != null)
                    naamSection.DetailItems.Remove(contactPersoonDetailItem);

                if (btwDetailItem != null)
                    betaalgegevensSection.DetailItems.Remove(btwDetailItem);
            }

            var customFieldSection = GetCustomFieldSection();

            // Added only when at least one custom value exists, at position Count - 1. With four
            // sections, that position is 3.
            if (customFieldSection.DetailItems.Any())
                Details.AddSection(customFieldSection, Details.Sections.Count - 1);

            // Raised because the set of sections may have changed.
            RaisePropertyChanged(nameof(MailingLijstEven));
        }

        /// <summary>
        /// The three contact actions hand the current relatie to RelatieContactHelper.
        /// </summary>
        private async Task MessageRelatie()
        {
            await RelatieContactHelper.MessageRelatie(SelectedRelatie);
        }

        private void CallRelatie()
        {
            RelatieContactHelper.CallRelatie(SelectedRelatie);
        }

        private async Task EmailRelatie()
        {
            await RelatieContactHelper.EmailRelatie(SelectedRelatie);
        }

        private async Task Edit()
        {
            await SetCanExecuteActions(false);

            // The completion callback redoes the same mapping, mailing-list fetch and tailoring as
            // InitializeDataTask, using the edited relatie instead of a new fetch.
            var param = new RelatieFormViewModel.Parameter
            {
                OnCompletionAction = (editedRelatie, isLid) =>
                {
                    SelectedRelatie = editedRelatie;
                    Details = _mapper.Map<Details>(SelectedRelatie);
                    GetMailingLijst().ConfigureAwait(false);
                    UpdateRelatieDetails();
                },
                IsLid = _isLid,
                EditRelatieId = _relatieId
            };

            await Presentation.OpenEdit(param);
            await SetCanExecuteActions(true, 400);
        }

        private async Task Delete()
        {
            await SetCanExecuteActions(false);

            // The confirm text is formatted with the relatie's Bedrijf value. Declining skips
            // straight to re-enabling the actions.
            if (await UserDialogs.ConfirmAsync(string.Format(TextSource.GetText("ConfirmDeleteMessage"), SelectedRelatie.Bedrijf)))
            {
                UserDialogs.ShowLoading();

                var result = await Presentation.Delete(SelectedRelatie);
                if (result.Success)
                {
                    // On success the view closes and the method returns, so the actions are not
                    // re-enabled.
                    await Close();
                    UserDialogs.HideLoading();
                    return;
                }
                else
                {
                    UserDialogs.HideLoading();
                    // The presentation's own error message is preferred, with a localized message
                    // naming the relatie as the fallback.
                    await UserDialogs.AlertAsync(result.ErrorMessage ??
                                                 string.Format(TextSource.GetText("DeleteFailedMessage"), SelectedRelatie.Bedrijf));
                }
            }

            // Reached only after a declined confirmation or a failed delete.
            await SetCanExecuteActions(true, 400);
        }

        private async Task GetMailingLijst()
        {
            // On failure the error is shown and the earlier MailingLijsten value is kept.
            var result = await Presentation.GetMailingLijsten(_relatieId);
            if (!result.Success)
            {
                ShowErrorResultIfUnsuccessful(result);
                return;
            }

            MailingLijsten = result.Result;
            // Raised a second time after the setter, so bindings are notified even when the same
            // list instance is assigned.
            await RaisePropertyChanged(nameof(MailingLijsten));
        }
        #endregion

        /// <summary>
        /// Navigation parameter read by Prepare. IsLid switches both the presentation and the field
        /// tailoring.
        /// </summary>
        public class Parameters
        {
            public int RelatieId { get; set; }

            public bool IsLid { get; set; }
        }
    }
}
