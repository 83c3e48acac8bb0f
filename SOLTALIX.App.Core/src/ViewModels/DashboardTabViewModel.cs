/*
 * Builds the dashboard tab, whose widget collection comes straight from the injected dashboard
 * presentation and is loaded on initialization and on refresh. The time-registration widget
 * updates its UI only while the view is on screen. Each press of the Add command rebuilds a list
 * of create actions filtered by permission and shows it in a bottom action sheet. Each action logs
 * an analytics event and hands off to a presentation resolved from the IoC container. Outside
 * production, extra test actions are appended to the sheet. Building the option list also sets
 * HasAddActions as a side effect, so the constructor builds it once just to set that flag.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Acr.UserDialogs;
using SOLTALIX.App.Core.Attributes;
using SOLTALIX.App.Core.Constants;
using SOLTALIX.App.Core.ZaldelixPermissions;
using SOLTALIX.App.Core.Extensions;
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Core.Observables.Widgets;
using SOLTALIX.App.Core.Presentation.Interfaces;
using SOLTALIX.App.Core.Services.Interfaces;
using SOLTALIX.App.Core.Utils;
using SOLTALIX.App.Core.ViewModels.Bestanden;
using SOLTALIX.App.Core.ViewModels.Commands;
using SOLTALIX.App.Core.Wrappers.Interfaces;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.ViewModels;

namespace SOLTALIX.App.Core.ViewModels
{
    [TextResource]
    public class DashboardTabViewModel : BaseTypes.TabViewModelBase
    {
        #region private fields

        /// <summary>
        /// Assigned once in the constructor with the presentation's own Observables collection, so
        /// the view shows whatever the presentation puts in it.
        /// </summary>
        private MvxObservableCollection<IWidget> _widgets;
        private bool _hasAddActions;
        private readonly IUserService _userService;
        private readonly IPreferences _preferences;

        #endregion

        #region constructor

        public DashboardTabViewModel(IDashboardPresentation dashboardPresentation,
            IUserService userService, IPreferences preferences) : base()
        {
            DashboardPresentation = dashboardPresentation;
            _userService = userService;
            _preferences = preferences;

            AddCommand = new MvxCommand(AddItem);
            // Refresh reloads data through the base class's InitializeData; the overridden
            // InitializeDataTask below delegates loading to the presentation.
            RefreshCommand = new MvxCommand(async () => await InitializeData());
            // Outside production the dummy-file command is created; in production it stays null,
            // which is why AddItem calls it with the null-conditional operator.
            if (IsTestEnvironment)
            {
                // IoCConstruct builds a new helper with its dependencies injected on every
                // execution; no instance is kept between runs.
                CreateDummyV1FilesCommand = new AsyncCommand(async () => await Mvx.IoCProvider.IoCConstruct<V1DummyFileHelper>().CreateDummyFiles());
            }

            Widgets = DashboardPresentation.Observables;

            // create add options
            CreateAddOptions();
        }

        #endregion

        #region commands

        public IMvxCommand CreateDummyV1FilesCommand { get; }

        public IMvxCommand AddCommand { get; }

        public IMvxCommand RefreshCommand { get; }

        #endregion

        #region properties

        public override string TabTitle => TextSource.GetText("Title");

        public override string NavigationBarTitle => TabTitle;

        /// <summary>
        /// True only when the current environment's enum value is greater than Production, so
        /// Production itself gives false.
        /// </summary>
        public bool IsTestEnvironment => Endpoints.CurrentEnvironment.Environment > Constants.Models.EnvironmentType.Production;

        public IDashboardPresentation DashboardPresentation { get; }

        public bool HasAddActions
        {
            get => _hasAddActions;
            set => SetProperty(ref _hasAddActions, value);
        }

        public MvxObservableCollection<IWidget> Widgets 
        { 
            get => _widgets;
            set => SetProperty(ref _widgets, value);
        }

        /// <summary>
        /// Null-conditional access lets the appear and disappear handlers do nothing when there is
        /// no presentation or no time widget.
        /// </summary>
        private TijdregistratieWidget TijdregistratieWidget => DashboardPresentation?.TijdregistratieWidget;

        #endregion

        #region base implementations

        protected override async Task InitializeDataTask() => await DashboardPresentation.Initialize();

        /// <summary>
        /// Starts the time widget's UI updates once the appearing tasks finish; ViewDisappeared
        /// stops them, so updates run only while visible.
        /// </summary>
        protected override Task OnViewAppearedTasksCompleted()
        {
            TijdregistratieWidget?.StartUpdatingUI();
            return Task.CompletedTask;
        }

        public override void ViewDisappeared()
        {
            TijdregistratieWidget?.StopUpdatingUI();
            base.ViewDisappeared();
        }

        #endregion

        #region private methods

        /// <summary>
        /// Each block adds one option when the user has Create permission for its area, and the
        /// order of the blocks is the order in the sheet. For example, a user with Create rights
        /// only on Facturen and EigenUren gets two options and HasAddActions becomes true; with no
        /// rights the list is empty and HasAddActions becomes false.
        /// </summary>
        private List<ActionSheetOption> CreateAddOptions()
        {
            List<ActionSheetOption> options = new List<ActionSheetOption>();

            if (PermissionChecker.HasPermission(PermissionKey.DigitaalArchief, PermissionType.Create))
            {
                // Resolved once while the options are built and captured by the lambda, while the
                // other options resolve their presentation only when tapped.
                var bestandenPresentation = Mvx.IoCProvider.Resolve<IBestandenPresentation>();
                options.Add(new ActionSheetOption(TextSource.GetText("AddPhoto"), () =>
                {
                    AnalyticsService.TrackEvent(AnalyticsEvents.DashboardAddButton.ScanMaken);
                    // Starts the add-file flow in Scan mode, passing no second argument and the
                    // inbox modal opener as the callback.
                    bestandenPresentation.AddFile(AddFileViewModel.AddFileMode.Scan, null, bestandenPresentation.OpenInboxModal);
                }, "camera_icon"));
            }

            if (PermissionChecker.HasPermission(PermissionKey.Facturen, PermissionType.Create))
            {
                options.Add(new ActionSheetOption(TextSource.GetText("AddFactuur"), () =>
                {
                    AnalyticsService.TrackEvent(AnalyticsEvents.DashboardAddButton.Factuur);
                    Mvx.IoCProvider.Resolve<IFacturenPresentation>().NewFactuur();
                }, "facturen_icon"));
            }

            if (PermissionChecker.HasPermission(PermissionKey.Offertes, PermissionType.Create))
            {
                options.Add(new ActionSheetOption(TextSource.GetText("AddOfferte"), () =>
                {
                    AnalyticsService.TrackEvent(AnalyticsEvents.DashboardAddButton.Offerte);
                    Mvx.IoCProvider.Resolve<IOffertesPresentation>().NavigateToNewOfferte();
                }, "offertes_icon"));
            }

            if (PermissionChecker.HasPermission(PermissionKey.Relaties, PermissionType.Create))
            {
                options.Add(new ActionSheetOption(TextSource.GetText("AddRelatie"), () =>
                {
                    AnalyticsService.TrackEvent(AnalyticsEvents.DashboardAddButton.Relatie);
                    Mvx.IoCProvider.Resolve<IRelatiePresentation>().AddRelatie();
                }, "relations"));
            }

            // Uses the same Relaties permission as the option above and also reads
            // LoggedInUser.CurrentAdministratie directly, so it expects a logged-in user with a
            // current administration; only a VerenigingOfStichting administration gets the member
            // option.
            if (PermissionChecker.HasPermission(PermissionKey.Relaties, PermissionType.Create)
                && _userService.LoggedInUser.CurrentAdministratie.Soort == AdministratieSoort.VerenigingOfStichting)
            {
                options.Add(new ActionSheetOption(TextSource.GetText("AddLid"), () =>
                {
                    AnalyticsService.TrackEvent(AnalyticsEvents.DashboardAddButton.Lid);
                    Mvx.IoCProvider.Resolve<ILedenPresentation>().AddLid();
                }, "lid_icon"));
            }

            if (PermissionChecker.HasPermission(PermissionKey.EigenUren, PermissionType.Create))
            {
                options.Add(new ActionSheetOption(TextSource.GetText("AddUur"), () =>
                {
                    AnalyticsService.TrackEvent(AnalyticsEvents.DashboardAddButton.Uur);
                    Mvx.IoCProvider.Resolve<IUrenPresentation>().NewUur();
                }, "uren_icon"));
            }

            HasAddActions = options.Count > 0;

            return options;
        }

        /// <summary>
        /// Rebuilds the options on every press, so permissions are checked at tap time rather than
        /// only at construction.
        /// </summary>
        private void AddItem()
        {
            var options = CreateAddOptions();

            // The options are copied into a new list so the test entries below can be appended to
            // the sheet's own list.
            ActionSheetConfig config = new ActionSheetConfig
            {
                UseBottomSheet = true,
                ItemIcon = "close_icon",
                Options = new List<ActionSheetOption>(options)
            };

            #region test options
            if (IsTestEnvironment)
            {
                // These three test-only entries always appear after the permission-based options.
                config.Options.Add(new ActionSheetOption("Vraag om feedback na volgende save actie", RequestReviewNextTime, "file_icon"));
                config.Options.Add(new ActionSheetOption("WYSIWYG editor test", async () => await OpenWysiwygEditorTest(), "file_icon"));
                config.Options.Add(new ActionSheetOption("Maak V1 test bestand", () => CreateDummyV1FilesCommand?.Execute(), "file_icon"));
            }
            #endregion

            Mvx.IoCProvider.Resolve<IUserDialogs>().ActionSheet(config);
        }

        /// <summary>
        /// Writes fixed values to the UserSessionCount and UserBeenAskedForFeedback preference
        /// keys; the preferences come from the container, not from the injected field.
        /// </summary>
        private void RequestReviewNextTime()
        {
            var preferences = Mvx.IoCProvider.Resolve<IPreferences>();
            preferences.Set("UserSessionCount", 5);
            preferences.Set("UserBeenAskedForFeedback", false);
        }

        /// <summary>
        /// Opens the rich-text editor with a fixed title and sample HTML: a bold line, a long run
        /// of empty paragraphs and a final text line.
        /// </summary>
        private async Task OpenWysiwygEditorTest()
        {
            var wysiwygEditor = Mvx.IoCProvider.Resolve<IRichTextEditorWrapper>();
            string title = "WYSIWY Test";
            string html = "<p><strong>bold</strong> test</p> <p></p><p></p><p></p><p></p><p></p><p></p><p></p><p></p><p></p><p></p><p></p><p></p><p></p><p></p><p></p><p></p><p></p><p>ABCDEFG</p>";
            await wysiwygEditor.EditRichText(title, html);
        }

        #endregion
    }
}
