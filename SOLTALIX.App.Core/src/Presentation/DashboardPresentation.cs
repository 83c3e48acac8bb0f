/*
 * Builds and refreshes a dashboard as a list of widgets kept in the base class's Observables
 * collection, with each widget also held in a typed property so that later loads reuse the same
 * instance. InitializeTask fills the company-name widget first and then runs the timer, balance
 * and profit/loss loaders together. Each loader creates its widget once, adds it if it is absent,
 * checks permission by widget type and fills it from the dashboard service. Refresh runs the base
 * refresh together with callbacks registered through RegisterRefreshTask, and Clear drops those
 * callbacks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using SOLTALIX.App.Core.ZaldelixPermissions;
using SOLTALIX.App.Core.Extensions;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Core.Observables.Widgets;
using SOLTALIX.App.Core.Presentation.BaseTypes;
using SOLTALIX.App.Core.Presentation.Interfaces;
using SOLTALIX.App.Core.Services.BaseTypes;
using SOLTALIX.App.Core.Services.Interfaces;
using SOLTALIX.App.Core.ViewModels.WinstEnVerlies;
using MvvmCross;
using MvvmCross.Navigation;

namespace SOLTALIX.App.Core.Presentation
{
    public class DashboardPresentation : ListPresentationBase<IWidget>, IDashboardPresentation
    {
        #region Services

        private readonly IDashboardService _dashboardService;
        private readonly IAdministratieService _administratieService;
        private readonly IUserDialogs _userDialogs;

        #endregion

        #region Overrides

        /// <summary>
        /// The dashboard reports Ignore here; permissions are checked per widget type in
        /// RegisterWidget and in the loaders instead.
        /// </summary>
        protected override PermissionKey PermissionKey => PermissionKey.Ignore;

        #endregion

        #region Properties
        
        public BedrijfsnaamWidget BedrijfsnaamWidget { get; set; }
        public SaldoOverviewWidget SaldoOverview { get; set; }
        public WinstVerliesWidget WinstVerliesWidget { get; set; }

        public TijdregistratieWidget TijdregistratieWidget { get; set; }
        
        /// <summary>
        /// Callbacks run on every Refresh; RegisterRefreshTask keeps them unique by delegate
        /// equality, and Clear swaps in an empty list.
        /// </summary>
        private IList<Func<Task>> _refreshTasks = new List<Func<Task>>();

        #endregion

        #region Constructor

        public DashboardPresentation(IUserService userService, IDashboardService dashboardService, IAdministratieService administratieService, IUserDialogs userDialogs) : base(userService)
        {
            _dashboardService = dashboardService;
            _administratieService = administratieService;
            _userDialogs = userDialogs;
        }

        #endregion

        #region Methods

        /// <summary>
        /// True while at most one widget is present, for example when only the company-name widget
        /// has been added; a second widget hides the message.
        /// </summary>
        public override bool ShowCollectionMessage => Observables == null ||
            Observables.Count <= 1 ||
            Observables.Count <= 1 && !string.IsNullOrWhiteSpace(ErrorMessage);

        public override string CollectionMessage => GetCollectionMessage("dashboard gegevens");

        public override bool MoreDataAvailable => false;

        /// <summary>
        /// Busy takes priority over an error: loading text, then the error text, otherwise an empty
        /// string.
        /// </summary>
        public override string GetCollectionMessage(string entityName = null)
        {
            if (Busy)
                return BaseTextSource.GetText("LoadingMessage", entityName.FirstCharToUpper() ?? "Items");

            if (!string.IsNullOrWhiteSpace(ErrorMessage))
                return ErrorMessage;

            return string.Empty;
        }

        protected override async Task<ServiceResult> InitializeTask()
        {
            LogService.Info(this, "Start", "InitializeTask");

            // The widget instance survives repeated initialization, and only its title and flag
            // are updated.
            BedrijfsnaamWidget ??= new BedrijfsnaamWidget();
            BedrijfsnaamWidget.Title = UserService.LoggedInUser.CurrentAdministratie.Naam;
            BedrijfsnaamWidget.HasMultipleAdministaties = await _administratieService.HasMultipleAdministaties(true);

            // On a first load this widget comes first in Observables. Each loader below adds its
            // widget before its first await, so the order becomes timer, balances, then profit and
            // loss, where permitted.
            AddWidgetIfNew(BedrijfsnaamWidget);
                
            // The returned ServiceResults are discarded. A failing loader reports through its
            // widget or an alert rather than by failing InitializeTask.
            await Task.WhenAll
            (
                GetTijdRegistratieWidget(),
                GetSaldoOverview(),
                GetWinstVerliesComparison()
            );
            
            LogService.Info(this, "Task.WhenAll completed", "InitializeTask");

            return await base.InitializeTask();
        }

        public override async Task Refresh()
        {
            // A refresh requested while busy is dropped, not queued.
            if (Busy)
                return;

            var refreshTasks = new List<Task>
            {
                base.Refresh()
            };
            // Each registered callback is started here in registration order, and all of them are
            // awaited together with the base refresh.
            refreshTasks.AddRange(_refreshTasks.Select(x => x()));

            await Task.WhenAll(refreshTasks);
        }

        public void RegisterRefreshTask(Func<Task> refreshTask)
        {
            // Delegates compare by target and method, so registering the same method on the same
            // object twice is ignored.
            if (refreshTask == null || _refreshTasks.Contains(refreshTask))
                return;

            _refreshTasks.Add(refreshTask);
        }

        public void RegisterWidget(IWidget widget, bool allowMultiple = false)
        {
            try
            {
                // A widget without permission is logged and skipped without an error.
                if (!PermissionChecker.CheckPermissions(widget.GetType(), out _))
                {
                    LogService.Warning(this, "Tried to add a widget without permission", null, "RegisterWidget");
                    return;
                }

                // Matches on the exact runtime type, so subclasses count as different types.
                var existingWidgetOfSameType = Observables.FirstOrDefault(x => x.GetType() == widget.GetType());

                // Re-registering the instance that is already first of its type changes nothing.
                if (existingWidgetOfSameType == widget)
                    return;

                if (allowMultiple)
                    Observables.Add(widget);
                else
                {
                    // Replacing in place keeps the widget's position in the list; when no widget
                    // of that type exists, the new widget is appended.
                    var index = Observables.IndexOf(existingWidgetOfSameType);

                    if (index >= 0)
                        Observables[index] = widget;
                    else
                        Observables.Add(widget);
                }
            }
            finally
            {
                // The finally block raises these notifications on every path, including early
                // returns.
                RaisePropertyChanged(nameof(ShowCollectionMessage));
                RaisePropertyChanged(nameof(CollectionMessage));
            }
        }

        public bool ContainsWidget(IWidget widget)
        {
            return Observables.Contains(widget);
        }

        private void AddWidgetIfNew(IWidget widget)
        {
            // This is an instance check only. If a different widget of the same type is already
            // present, RegisterWidget replaces it.
            if (ContainsWidget(widget))
                return;

            RegisterWidget(widget);
        }

        private async Task<ServiceResult> GetSaldoOverview()
        {
            LogService.Info(this, "Start", "GetSaldoOverview");
            
            if (!PermissionChecker.CheckPermissions(typeof(SaldoOverviewWidget), out _))
            {
                LogService.Info(this, "No WinstVerlies View permission, skipped getting data", "GetSaldoOverview");
                return new ServiceResult { Error = ServiceErrorType.MissingPermission };
            }

            // The title is set only when the widget is first created.
            SaldoOverview ??= new SaldoOverviewWidget
            {
                Title = "Open posten"
            };

            LogService.Info(this, "Adding widget", "GetSaldoOverview");
            
            AddWidgetIfNew(SaldoOverview);

            SaldoOverview.Loading = true;

            // The two calls run one after the other. A failed call leaves that part of the widget
            // with its previous value.
            var betalingsmiddelenResult = await _dashboardService.GetBetalingsmiddelenOverview(true);
            if(betalingsmiddelenResult.Success)
                SaldoOverview.Betalingsmiddelen = betalingsmiddelenResult.Result;

            var openPostenResult = await _dashboardService.GetOpenPostenOverview(true);
            if(openPostenResult.Success)
                SaldoOverview.OpenPosten = openPostenResult.Result;

            SaldoOverview.Loading = false;
            
            // Only the open-items result is returned; the payment-means result affects the widget
            // alone.
            return openPostenResult;
        }

        private async Task<ServiceResult> GetWinstVerliesComparison()
        {
            LogService.Info(this, "Start", "GetWinstVerliesComparison");
            
            if (!PermissionChecker.CheckPermissions(typeof(WinstVerliesWidget), out _))
            {
                LogService.Info(this, "No WinstVerlies View permission, skipped getting data", "GetWinstVerliesComparison");
                return new ServiceResult { Error = ServiceErrorType.MissingPermission };
            }

            WinstVerliesWidget ??= new WinstVerliesWidget
            {
                Title = "Winst en verlies",
                ShowWinstVerliesOverzichtAction = ShowWinstVerliesOverzicht
            };

            LogService.Info(this, "Adding widget", "GetWinstVerliesComparison");
            
            AddWidgetIfNew(WinstVerliesWidget);

            WinstVerliesWidget.Loading = true;

            var result = await _dashboardService.GetWinstVerliesComparison(true);
            
            if (result.Success)
                WinstVerliesWidget.Model = result.Result;
            else if (result.ErrorHandled == false)
                _userDialogs.Alert(result.ErrorMessage);

            // A widget with data gets 350, and one without data collapses to 100.
            WinstVerliesWidget.Height = WinstVerliesWidget.HasData ? 350 : 100;
            WinstVerliesWidget.Loading = false;
            
            LogService.Info(this, "End", "GetWinstVerliesComparison");
            
            return result;
        }

        /// <summary>
        /// Opens the monthly profit-and-loss overview for the year and month of the chosen result.
        /// </summary>
        private async Task ShowWinstVerliesOverzicht(MaandResultaat maandResultaat)
        {
            await Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<WinstEnVerliesMaandOverzichtViewModel, WinstEnVerliesMaandOverzichtViewModel.Parameters>(new WinstEnVerliesMaandOverzichtViewModel.Parameters{ Year = maandResultaat.Jaar, Month = maandResultaat.Maand });
        }

        /// <summary>
        /// Runs synchronously and returns a completed task so it can join the Task.WhenAll in
        /// InitializeTask.
        /// </summary>
        private Task GetTijdRegistratieWidget()
        {
            TijdregistratieWidget ??= new TijdregistratieWidget();

            TijdregistratieWidget.Title = "Timer";

            AddWidgetIfNew(TijdregistratieWidget);
            return Task.CompletedTask;
        }

        public void Clear()
        {
            // Only the refresh callbacks are discarded; the widgets stay in Observables.
            _refreshTasks = new List<Func<Task>>();
        }
        #endregion
    }
}
