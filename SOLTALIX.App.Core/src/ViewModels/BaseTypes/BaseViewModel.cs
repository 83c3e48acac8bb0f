/*
 * Shared base for the app's view models. The services for dialogs, logging, connectivity and
 * analytics are resolved lazily from the IoC container on first use, while the navigation service
 * is resolved in the constructor. Prepare builds the command list and toolbar items through
 * overridable hooks, ViewAppeared sets HasAppeared, and Close asks navigation to close this view
 * model, logging a failure rather than throwing. Two generic variants add a typed Prepare
 * parameter and a typed close result. The latter completes its close source with null if the view
 * is destroyed before a result is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using SOLTALIX.App.Core.Extensions;
using SOLTALIX.App.Core.Logging.Interfaces;
using SOLTALIX.App.Core.Services.BaseTypes;
using SOLTALIX.App.Core.Services.Interfaces;
using SOLTALIX.App.Core.TextProviders;
using SOLTALIX.App.Core.UserAnalytics.Interfaces;
using SOLTALIX.App.Core.Utils;
using SOLTALIX.App.Core.ViewModels.Commands;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Localization;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;

namespace SOLTALIX.App.Core.ViewModels.BaseTypes
{
    public abstract class BaseViewModel : MvxViewModel
    {
        /// <summary>
        /// Lazy defers each container lookup until first access and performs it at most once per
        /// instance.
        /// </summary>
        readonly Lazy<IUserDialogs> _userDialogs = new Lazy<IUserDialogs>(() => Mvx.IoCProvider.Resolve<IUserDialogs>());
        readonly Lazy<ILogService> _logService = new Lazy<ILogService>(() => Mvx.IoCProvider.Resolve<ILogService>());
        readonly Lazy<IConnectivityService> _connectivityService = new Lazy<IConnectivityService>(() => Mvx.IoCProvider.Resolve<IConnectivityService>());
        readonly Lazy<IAnalyticsService> _analyticsService = new Lazy<IAnalyticsService>(() => Mvx.IoCProvider.Resolve<IAnalyticsService>());
        /// <summary>
        /// Set only in Prepare and null until then, which RefreshViewModelBase checks before
        /// iterating.
        /// </summary>
        protected IEnumerable<IMvxCommand> Commands { get; private set; }

        public MvxObservableCollection<ToolbarItemConfig> ToolbarItems { get; } = new MvxObservableCollection<ToolbarItemConfig>();

        protected BaseViewModel()
        {
            NavigationService = Mvx.IoCProvider.Resolve<IMvxNavigationService>();
            CloseCommand = new MvxAsyncCommand(Close);
        }

        public override void Prepare()
        {
            base.Prepare();

            Commands = InitializeCommands();
            InitializeToolbarItems();
        }

        public override void ViewAppeared()
        {
            LogService.Info(this, "Appeared", nameof(ViewAppeared));
            base.ViewAppeared();

            // Never reset on disappearing, so it records that the view has appeared at least once.
            HasAppeared = true;
        }

        public override void ViewDisappeared()
        {
            base.ViewDisappeared();
            LogService.Info(this, "Disappeared", nameof(ViewDisappeared));
        }

        public virtual async Task Close()
        {
            try
            {
                await NavigationService.Close(this);
            }
            catch (Exception ex)
            {
                // Navigation exceptions are logged and swallowed, so callers awaiting Close never
                // see them.
                LogService.Error(this, "Closing ViewModel failed", ex, nameof(Close));
            }
        }

        protected virtual IList<IMvxCommand> InitializeCommands()
        {
            return new List<IMvxCommand>();
        }

        protected virtual void InitializeToolbarItems()
        {
        }

        protected bool HasAppeared { get; private set; }
        public IMvxAsyncCommand CloseCommand { get; }
        protected IMvxNavigationService NavigationService { get; }
        protected IUserDialogs UserDialogs => _userDialogs.Value;
        protected ILogService LogService => _logService.Value;
        protected IAnalyticsService AnalyticsService => _analyticsService.Value;
        protected IConnectivityService ConnectivityService => _connectivityService.Value;


        /// <summary>
        /// The text section defaults to the concrete class name; a class named SettingsViewModel
        /// reads the "SettingsViewModel" section.
        /// </summary>
        public virtual IMvxLanguageBinder TextSource => new EbLanguageBinder("SOLTALIX.App", GetType().Name);
        public IMvxLanguageBinder SharedTextSource => new EbLanguageBinder("SOLTALIX.App", "Shared");

        public object PresentationAttribute { get; set; }

        /// <summary>
        /// With the default delay, the change notification fires 300 ms after the call.
        /// </summary>
        public async Task RaisePropertyChangedDelayed(string whichProperty, int delay = 300)
        {
            await Task.Delay(delay);
            await base.RaisePropertyChanged(whichProperty);
        }

        public virtual void AddToolbarCloseItem()
        {
            // Detection goes by icon name, so any item using "close_icon" prevents a second close
            // item from being added.
            var closeItemAlreadyAdded = ToolbarItems.Any(x => x.Icon == "close_icon");
            if (!closeItemAlreadyAdded)
            {
                var closeItem = CreateCloseToolbarItemConfig();
                ToolbarItems.Add(closeItem);
            }
        }

        public ToolbarItemConfig CreateCloseToolbarItemConfig()
        {
            return ToolbarItemConfig.CreateCloseButton(CloseCommand);
        }

        protected bool CheckInternetConnection(string message = null)
        {
            return ConnectivityService.CheckInternetConnection(message);
        }

        protected async Task<bool> CheckInternetConnectionAsync(string message = null)
        {
            return await ConnectivityService.CheckInternetConnectionAsync(message);
        }

        public virtual void ShowErrorResultIfUnsuccessful(ServiceResult serviceResult)
        {
            ServiceResultHelper.ShowErrorResultIfUnsuccessful(serviceResult);
        }
    }

    public abstract class BaseViewModel<TParameter> : BaseViewModel, IMvxViewModel<TParameter>
    {
        public abstract void Prepare(TParameter parameter);
    }

    public abstract class BaseViewModel<TParameter, TResult> : BaseViewModel<TParameter>, IMvxViewModel<TParameter, TResult>
        where TResult : class
    {
        public virtual TaskCompletionSource<object> CloseCompletionSource { get; set; }

        public virtual Task Close(TResult returnParam)
        {
            return NavigationService.Close(this, returnParam);
        }

        public override void ViewDestroy(bool viewFinishing = true)
        {
            base.ViewDestroy(viewFinishing);

            // Completes only when still pending and the view is really finishing, so a caller
            // awaiting a result receives null.
            if (CloseCompletionSource?.Task?.IsCompleted == false && viewFinishing)
            {
                CloseCompletionSource.SetResult(null);
            }
        }
    }
}
