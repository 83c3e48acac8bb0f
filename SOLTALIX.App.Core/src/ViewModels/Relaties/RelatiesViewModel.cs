/*
 * Tabbed list of relaties that switches by tab index between a general relaties presentation and a
 * leden presentation, and sends refresh, paging, add and selection commands to whichever one is
 * current. Each presentation loads its data the first time its tab is shown; later tab switches
 * only rebuild the toolbar items and raise change notifications for Presentation and IsLid.
 * Selecting a row opens RelatieDetailsViewModel with the row's id and the member flag. The contact
 * command shows a bottom action sheet with call, message and email choices for the row. A checkbox
 * field decides whether inactive leden are included and reloads the data on the leden tab.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Acr.UserDialogs;
using SOLTALIX.App.Core.ZaldelixPermissions;
using SOLTALIX.App.Core.Extensions;
using SOLTALIX.App.Core.Forms;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Core.Presentation.BaseTypes;
using SOLTALIX.App.Core.Presentation.Interfaces;
using SOLTALIX.App.Core.Services.Interfaces;
using SOLTALIX.App.Core.Utils;
using SOLTALIX.App.Core.ViewModels.BaseTypes;
using MvvmCross.Commands;
using MvvmCross.Localization;

namespace SOLTALIX.App.Core.ViewModels.Relaties
{
    [PermissionRequired(PermissionKey.Relaties, PermissionType.View)]
    public class RelatiesViewModel : TabViewModelBase
    {
        private readonly IRelatiePresentation _relatiePresentation;
        private readonly ILedenPresentation _ledenPresentation;
        private readonly IUserService _userService;


        /// <summary>
        /// Starts at 0, so the view model opens on the relaties presentation.
        /// </summary>
        private int _selectedTabIndex;
        private FormField<bool> _showInactiveLedenFormField;

        public override string TabTitle => TextSource.GetText("TabTitle");
        public override string NavigationBarTitle => TabTitle;
        public bool AddButtonVisible => Presentation.CanCreate;

        public IMvxCommand RefreshCommand { get; private set; }
        public IMvxCommand FilterRelatiesCommand { get; private set; }
        public IMvxCommand LoadMoreCommand { get; private set; }
        public IMvxCommand AddRelatieCommand { get; private set; }

        public IMvxAsyncCommand<Relatie> ContactCommand { get; private set; }
        public IMvxAsyncCommand<Relatie> RegelSelectedCommand { get; set; }
        public IMvxAsyncCommand<string> SearchCommand { get; private set; }

        public int SelectedTabIndex
        {
            get => _selectedTabIndex;
            set
            {
                // Setting the same index again returns early, so nothing is reloaded and no change
                // is notified.
                if (value == _selectedTabIndex)
                {
                    return;
                }

                SetProperty(ref _selectedTabIndex, value);
                // SwitchPresentation is not awaited, so the setter returns before any loading
                // finishes.
                SwitchPresentation().ConfigureAwait(false);
            }
        }

        public FormField<bool> ShowInactiveLedenFormField
        {
            get => _showInactiveLedenFormField;
            set => SetProperty(ref _showInactiveLedenFormField, value);
        }

        /// <summary>
        /// Index 0 uses the relaties presentation and any other index uses the leden presentation,
        /// while IsLid below is true only for index 1.
        /// </summary>
        public IRelatieBasePresentation Presentation => SelectedTabIndex != 0 ? (IRelatieBasePresentation)_ledenPresentation : _relatiePresentation;
        public bool IsLid => SelectedTabIndex == 1;
        public bool VerenigingOfStichting => _userService.LoggedInUser.CurrentAdministratie.Soort == AdministratieSoort.VerenigingOfStichting;

        public override IMvxLanguageBinder TextSource { get; } = new MvxLanguageBinder("SOLTALIX.App", "Relatie");

        public RelatiesViewModel(IRelatiePresentation presentation, ILedenPresentation ledenPresentation, IUserService userService)
        {
            _relatiePresentation = presentation;
            _ledenPresentation = ledenPresentation;
            _userService = userService;
            // Built after both presentations are assigned, because FormValue reads Presentation;
            // the index is still 0 here, so it starts from the relaties presentation's
            // IncludeInactieveLeden value.
            ShowInactiveLedenFormField = new FormField<bool>
            {
                Label = "Toon ook inactieve leden",
                FormValue = Presentation.IncludeInactieveLeden,
                OnValueChanged = IncludeInactieveLedenChanged
            };
        }

        private async Task RegelSelected(Relatie relatie)
        {
            var parameters = new RelatieDetailsViewModel.Parameters
            {
                IsLid = IsLid,
                RelatieId = relatie.Id
            };
            // IsLid is read when the row is selected, so it reflects the tab shown at that moment.
            await NavigationService.Navigate<RelatieDetailsViewModel, RelatieDetailsViewModel.Parameters>(parameters);
        }

        private async Task Search(string query)
        {
            await this.InitializeData();
        }

        protected override IList<IMvxCommand> InitializeCommands()
        {
            // Adds this class's commands to the list that comes from the base class.
            var commands = base.InitializeCommands();
            RefreshCommand = new MvxCommand(async () => await InitializeData());
            LoadMoreCommand = new MvxCommand(async () => await Presentation.LoadMore());
            RegelSelectedCommand = new MvxAsyncCommand<Relatie>(RegelSelected);
            SearchCommand = new MvxAsyncCommand<string>(Search);
            ContactCommand = new MvxAsyncCommand<Relatie>(ShowRelatieContactOptions);
            // Enabled only while CanExecuteActions is true, which AddRelatie switches off while an
            // add is running.
            AddRelatieCommand = new MvxCommand(async () => await AddRelatie(), () => CanExecuteActions);

            commands.AddRange(new[]
            {
                RefreshCommand,
                LoadMoreCommand,
                RegelSelectedCommand,
                SearchCommand,
                ContactCommand,
                AddRelatieCommand
            });
            return commands;
        }


        protected override async Task InitializeDataTask()
        {
            await Presentation.Initialize();
        }

        private async Task AddRelatie()
        {
            // Actions are enabled again only after the add completes, also when AddRelatie
            // throws.
            SetCanExecuteActions(false);
            try
            {
                await Presentation.AddRelatie(IsLid);
            }
            finally
            {
                SetCanExecuteActions(true);
            }
        }

        private async Task SwitchPresentation()
        {
            // Only the first visit to a tab loads data; on later visits the presentation keeps
            // what it already loaded.
            if (!Presentation.IsInitialized)
            {
                await InitializeData();
            }

            // The toolbar and bindings are refreshed after any loading, so they match the newly
            // selected presentation.
            InitializeToolbarItems();
            await RaisePropertyChanged(() => Presentation);
            await RaisePropertyChanged(() => IsLid);
        }

        private void IncludeInactieveLedenChanged()
        {
            // On the relaties tab a change is ignored. On the leden tab the new value is passed to
            // the leden presentation before the reload, and InitializeData is not awaited.
            if (IsLid)
            {
                Presentation.IncludeInactieveLeden = ShowInactiveLedenFormField.FormValue;
                InitializeData();
            }
        }

        private async Task ShowRelatieContactOptions(Relatie relatie)
        {
            // A choice is added only for a number or email that is not empty; a mobile number
            // gives a call, a text message and, when CanOpenWhatsapp returns true, a WhatsApp
            // choice.
            var actionSheetOptions = new List<ActionSheetOption>();

            if (!string.IsNullOrEmpty(relatie.Telefoonnummer))
            {
                actionSheetOptions.Add(new ActionSheetOption(relatie.Telefoonnummer, () =>
                {
                    ContactHelper.CallNumber(relatie.Telefoonnummer);
                }, "call_icon"));
            }

            if (!string.IsNullOrEmpty(relatie.MobielNummer))
            {
                actionSheetOptions.Add(new ActionSheetOption(relatie.MobielNummer, () =>
                {
                    ContactHelper.CallNumber(relatie.MobielNummer);
                }, "call_icon"));

                actionSheetOptions.Add(new ActionSheetOption($"{relatie.MobielNummer} (Bericht)", async () =>
                {
                    await ContactHelper.OpenMessageApp(relatie.MobielNummer);
                }, "textmessage_icon"));

                if (await ContactHelper.CanOpenWhatsapp())
                {
                actionSheetOptions.Add(new ActionSheetOption($"{relatie.MobielNummer} (WhatsApp)", async () =>
                {
                    await ContactHelper.OpenWhatsApp(relatie.MobielNummer);
                }, "textmessage_icon"));
                }
            }

            if (!string.IsNullOrEmpty(relatie.Email))
            {
                actionSheetOptions.Add(new ActionSheetOption(relatie.Email, async () =>
                {
                    await ContactHelper.SendEmail(relatie.Email);
                }, "mail_icon"));
            }

            // With no phone number, mobile number or email the sheet still opens, titled with
            // Bedrijf, but with no choices.
            var sheetConfig = new ActionSheetConfig
            {
                UseBottomSheet = true,
                Title = relatie.Bedrijf,
                Options = new List<ActionSheetOption>(actionSheetOptions)
            };
            // ActionSheet is called without waiting for a result; each choice runs its own action
            // when picked.
            UserDialogs.ActionSheet(sheetConfig);
        }
    }
}
