/*
 * Pages through walkthrough screens with Next, Back and Skip, and records which walkthrough
 * versions were shown when it closes. Initialize loads the new walkthroughs for a system-initiated
 * run or the latest ones for a user-initiated run. A new user in system mode gets only the first
 * walkthrough. The pages are flattened into one list, and each change of SelectedItem re-raises
 * the title and the first/last flags that gate Next and Back. Skip goes through Close, which may
 * alert, stores the shown versions, and then runs the completion task or the default close.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SOLTALIX.App.Core.Attributes;
using SOLTALIX.App.Core.Extensions;
using SOLTALIX.App.Core.Models.Walkthrough;
using SOLTALIX.App.Core.Services.Interfaces;
using SOLTALIX.App.Core.ViewModels.BaseTypes;
using MvvmCross.Commands;
using MvvmCross.ViewModels;

namespace SOLTALIX.App.Core.ViewModels.Utility
{
    [TextResource]
    public class WalkthroughViewModel : BaseViewModel<WalkthroughViewModel.Parameter>
    {
        public enum WalkthroughMode
        {
            SystemInitiated = 0,
            UserInitiated
        }

        public class Parameter
        {
            public WalkthroughMode Mode { get; set; }

            /// <summary>
            ///     Tasks to execute when walkthrough is completed
            /// </summary>
            public Func<Task> OnCompletionTask { get; set; }
        }

        private readonly IWalkthroughService _walkthroughService;

        private Func<Task> _onCompletionTask;
        private WalkthroughMode _walkthroughMode;
        private IList<Walkthrough> _walkthroughs;
        private MvxObservableCollection<WalkthroughPage> _walkthroughPages;
        private WalkthroughPage _selectedItem;

        public WalkthroughViewModel(IWalkthroughService walkthroughService)
        {
            _walkthroughService = walkthroughService;

            SkipCommand = new MvxAsyncCommand(Close);
            // The steps move to the neighbouring index, and the can-execute checks stop them at
            // the ends. Example: with three pages and the item at index 2 selected,
            // IsLastItemVisible is true and Next is disabled.
            NextCommand = new MvxCommand(() => { SelectedItem = WalkthroughPages[WalkthroughPages.IndexOf(SelectedItem) + 1]; }, () => !IsLastItemVisible);
            BackCommand = new MvxCommand(() => { SelectedItem = WalkthroughPages[WalkthroughPages.IndexOf(SelectedItem) - 1]; }, () => !IsFirstItemVisible);
        }

        public IMvxAsyncCommand SkipCommand { get; }
        public IMvxCommand BackCommand { get; }
        public IMvxCommand NextCommand { get; }

        public string Title
        {
            get
            {
                // Finds the walkthrough that owns the current page. The version "1.1.0" gets the
                // WelkomTitle text, and any other version, including null when no page is
                // selected, is formatted into the Title text.
                var version = _walkthroughs.FirstOrDefault(x => x.Pages.Contains(SelectedItem))?.AppVersion;
                if (version == "1.1.0")
                {
                    return TextSource.GetText("WelkomTitle");
                }
                return TextSource.GetText("Title", version);
            }
        }

        public bool IsLastItemVisible => WalkthroughPages.IndexOf(SelectedItem) == WalkthroughPages.Count - 1;
        public bool IsFirstItemVisible => WalkthroughPages.IndexOf(SelectedItem) == 0;

        public MvxObservableCollection<WalkthroughPage> WalkthroughPages
        {
            get { return _walkthroughPages; }
            set { SetProperty(ref _walkthroughPages, value); }
        }

        public WalkthroughPage SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                // Title and both edge flags depend on SelectedItem, so they are re-raised here to
                // update bindings and command state.
                SetProperty(ref _selectedItem, value);
                RaisePropertyChanged(nameof(Title));
                RaisePropertyChanged(nameof(IsLastItemVisible));
                RaisePropertyChanged(nameof(IsFirstItemVisible));
            }
        }

        public override void Prepare(Parameter parameter)
        {
            _walkthroughMode = parameter.Mode;
            _onCompletionTask = parameter.OnCompletionTask;
        }

        public override async Task Initialize()
        {
            _walkthroughs = _walkthroughMode == WalkthroughMode.SystemInitiated
                ? await _walkthroughService.GetNewWalkthroughs()
                : await _walkthroughService.GetLatestWalkthroughs();

            // Only a system-initiated run for a new user is cut down to the first walkthrough;
            // every other case shows all loaded walkthroughs.
            IList<Walkthrough> selectedWalkthroughs = _walkthroughMode == WalkthroughMode.SystemInitiated && _walkthroughService.IsNewUser()
                ? new List<Walkthrough> {_walkthroughs.FirstOrDefault()}
                : _walkthroughs;

            WalkthroughPages = new MvxObservableCollection<WalkthroughPage>(selectedWalkthroughs.SelectMany(x => x.Pages));
        }

        public override async Task Close()
        {
            // The alert appears only when leaving from the first page of a system-initiated run
            // for an existing user.
            if (IsFirstItemVisible && _walkthroughMode == WalkthroughMode.SystemInitiated && !_walkthroughService.IsNewUser())
            {
                await UserDialogs.AlertAsync(TextSource.GetText("DialogMessage"), okText: SharedTextSource.GetText("Close"));
            }

            // Uses the full loaded list rather than the subset shown, so for a new user the
            // versions of every loaded walkthrough are recorded.
            _walkthroughService.SetShownWalkthroughVersions(_walkthroughs.First().AppVersion, _walkthroughs.Last().AppVersion);

            // When a completion task is supplied, it runs instead of base.Close.
            await (_onCompletionTask != null ? _onCompletionTask() : base.Close());
        }
    }
}
