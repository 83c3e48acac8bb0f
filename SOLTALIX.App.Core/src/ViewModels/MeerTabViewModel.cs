/*
 * Builds the "more" tab menu from the user's settings. On Initialize it fetches the views
 * configured for this tab and turns each into a menu item. Items are grouped by their Group,
 * sorted by Position within each group, and the groups are sorted by name. Selecting an item
 * navigates to its view model type. The toolbar adds an edit button that opens the tab settings as
 * a modal, plus a settings button.
 */
using SOLTALIX.App.Core.Attributes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using SOLTALIX.App.Core.Observables;
using MvvmCross.Commands;
using SOLTALIX.App.Core.Services.Interfaces;
using SOLTALIX.App.Core.Utils;
using Xamarin.Essentials;
using SOLTALIX.App.Core.Models.AppSettings;
using Microsoft.IdentityModel.Tokens;
using SOLTALIX.App.Core.Constants;
using MvvmCross.ViewModels;
using SOLTALIX.App.Core.ViewModels.Settings;
using SOLTALIX.App.Core.Extensions;
using SOLTALIX.App.Core.ViewModels.Commands;
using SOLTALIX.App.Core.Models.Enums;

namespace SOLTALIX.App.Core.ViewModels
{
    [TextResource]
    public class MeerTabViewModel : BaseTypes.BaseViewModel, BaseTypes.ITabViewModel
    {
        public List<MeerMenuGroup> MeerMenuGroups
        {
            get => _meerMenuGroups;
            set => SetProperty(ref _meerMenuGroups, value);
        }

        public string TabTitle => TextSource.GetText("Title");

        public string NavigationBarTitle => TabTitle;

        private List<MeerMenuGroup> _meerMenuGroups = new List<MeerMenuGroup>();
        private readonly ISettingsService _settingsService;

        public MeerTabViewModel(ISettingsService settingsService)
        {
            ItemSelectCommand = new MvxAsyncCommand<MeerMenuItem>(NavigateToMenuItem);
            SettingsCommand = new AsyncCommand(async () => await OpenSettings());
            OpenTabSettingsCommand = new AsyncCommand(async () => await OpenTabSettings());
            _settingsService = settingsService;
        }

        /// <summary>
        /// Example: items A (group X, position 2), B (X, 1) and C (W, 1) give the groups W [C] and
        /// X [B, A].
        /// </summary>
        private void AddItemsForTabSettings(List<AppViewSetting> meerViews)
        {
            List<MeerMenuItem> meerTabItems = meerViews.Select(s => AppViewSettings.CreateMeerMenuItem(s.View, SharedTextSource)).ToList();

            // This query is deferred and runs only when ToList is called below; each group filters
            // the full item list again.
            var groups = meerTabItems.Select(i => i.Group).Distinct().Select(group => new MeerMenuGroup
            {
                GroupName = group,
                Items = (from i in meerTabItems
                         where i.Group == @group
                         orderby i.Position
                         select i).ToList()
            });

            MeerMenuGroups = (from g in groups
                              orderby g.GroupName
                              select g).ToList();
        }

        public IMvxCommand ItemSelectCommand { get; }

        public IMvxCommand SettingsCommand { get; }

        public IMvxCommand OpenTabSettingsCommand { get; }

        /// <summary>
        /// Empty: selecting this tab triggers no work.
        /// </summary>
        public void OnTabSelected()
        {

        }

        /// <summary>
        /// Runs synchronously and returns a completed task, so the menu is in place as soon as
        /// Initialize returns.
        /// </summary>
        public override Task Initialize()
        {
            var meerTabViewSettings = _settingsService.GetUserMeerTabSettings();
            AddItemsForTabSettings(meerTabViewSettings);
            return Task.CompletedTask;
        }

        public async Task NavigateToMenuItem(MeerMenuItem menuItem) => 
            await NavigationService.Navigate(menuItem.ViewModelType);

        protected override void InitializeToolbarItems()
        {
            base.InitializeToolbarItems();
            ToolbarItems.Add(new BaseTypes.ToolbarItemConfig { Icon = "edit_icon", Name = "Menu wijzigen", Command = OpenTabSettingsCommand });
            ToolbarItems.Add(new BaseTypes.ToolbarItemConfig { Icon = "settings_icon", Name = "Instellingen", Command = SettingsCommand });
        }

        private async Task OpenSettings() => await NavigationService.Navigate<SettingsViewModel>();

        /// <summary>
        /// Opens the tab settings as a modal; the meaning of the three flags is defined by
        /// NavigateAsModal.
        /// </summary>
        private async Task OpenTabSettings() => await NavigationService.NavigateAsModal<UserTabSettingsViewModel>(true, true, true);
    }
}
