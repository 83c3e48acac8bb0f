using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Acr.UserDialogs;
using SOLTALIX.App.Core.Extensions;
using SOLTALIX.App.Core.Logging.Interfaces;
using SOLTALIX.App.Core.Services.BaseTypes;
using SOLTALIX.App.Core.Services.Interfaces;
using SOLTALIX.App.Core.TextProviders.Interfaces;
using SOLTALIX.App.Core.UserAnalytics.Interfaces;
using MvvmCross;
using MvvmCross.Localization;
using MvvmCross.ViewModels;

namespace SOLTALIX.App.Core.Presentation.BaseTypes
{
    /// <summary>
    /// Base Presentation voor paginering
    /// </summary>
    /// <typeparam name="TObservable">Het observable object om weer te geven in de lijst</typeparam>
    public abstract class ListPresentationBase<TObservable> : PresentationBase, IListPresentation<TObservable>
        where TObservable : class
    {
        #region Fields
        private MvxObservableCollection<TObservable> _observables = new MvxObservableCollection<TObservable>();
        private bool _refreshing;
        private bool _loadingMore;
        private string _errorMessage;
        private TObservable _selectedObservable;
        private MvxObservableCollection<object> _selectedObservables = new MvxObservableCollection<object>();
        private bool _didReloadList;
        #endregion

        #region Properties
        public abstract bool MoreDataAvailable { get; }

        /// <summary>
        /// A new binder is built on every read; texts come from the "BasePresentation" section of
        /// the "SOLTALIX.App" resources.
        /// </summary>
        protected IMvxLanguageBinder BaseTextSource => new MvxLanguageBinder("SOLTALIX.App", "BasePresentation");

        protected ListPresentationBase(IUserService userService) : base(userService)
        {
        }

        /// <summary>
        /// Geeft aan of de presentation geïnitialiseerd is.
        /// 
        /// <remarks>Zie de initialize method voor initialisatie.</remarks>
        /// </summary>
        public bool IsInitialized { get; protected set; }
        
        /// <summary> 
        /// Signalizes whether there are no items, useful for list pages to determine if the list should be visible
        /// </summary>
        public bool NoItems => Observables == null || Observables.Count == 0;

        /// <summary> 
        /// Geeft aan dat de lijst is refreshed. (dus reloaded vanuit het begin, bijv. omdat een filter is toegepast).
        /// De view gebruikt deze property om te bepalen of de lijst moet scrollen omhoog of dat de scroll positie
        /// moet blijven.
        /// Na het verwerken van de UI, moet deze property weer op false gezet worden in de view,
        /// door DidReloadList te resetten.
        /// </summary>
        public bool DidReloadList
        {
            get => _didReloadList;
            // Setting false also drops ScrollToObject, so the view resets this after it has
            // handled the reload.
            set
            {
                _didReloadList = value;
                if (!value)
                {
                    ScrollToObject = null;
                }
            }
        }

        /// <summary>
        /// Indien er data is geladen en DidListReload op true staat, zal de line blijven staan waar(bij het itemsused event)
        /// het object gevonden wordt.
        /// </summary>
        public object ScrollToObject { get; set; }

        /// <summary>
        /// Indicator of list is refreshing.
        /// </summary>
        public bool Refreshing
        {
            get => _refreshing;
            // Busy, ShowCollectionMessage, CollectionMessage and MoreDataAvailable derive from
            // this flag, so they are raised on every set, even when the value did not change.
            protected set
            {
                SetProperty(ref _refreshing, value);
                RaiseRefreshRelatedProperties();
            }
        }

        /// <summary>
        /// Indicator of list is loading more.
        /// </summary>
        public bool LoadingMore
        {
            get => _loadingMore;
            protected set
            {
                SetProperty(ref _loadingMore, value);
                RaiseRefreshRelatedProperties();
            }
        }

        /// <summary>
        /// Errormessage while loading list.
        /// </summary>
        public string ErrorMessage
        {
            get => _errorMessage;
            // Raises the refresh-related properties because CollectionMessage shows this text when
            // it is set.
            set
            {
                SetProperty(ref _errorMessage, value);
                RaiseRefreshRelatedProperties();
            }
        }

        /// <summary>
        /// Indicates whether the collection present has any items or any reason to fetch data in future.
        /// </summary>
        public virtual bool ShowCollectionMessage => Observables == null || Observables.Count == 0 || (Observables.Count <= 0 && !string.IsNullOrWhiteSpace(ErrorMessage));

        /// <summary>
        /// Collection message
        /// </summary>
        public virtual string CollectionMessage => GetCollectionMessage();

        /// <summary>
        /// Get the collection message with passed entity name.
        /// </summary>
        /// <param name="entityName">Entity name to use in empty list message</param>
        /// <returns>Returns something like we laden facturen / we hebben geen facturen</returns>
        public virtual string GetCollectionMessage(string entityName = null)
        {
            // Order matters: a loading text wins over an error, an error wins over the empty text,
            // and a filled list gives an empty string.
            if (Busy)
            {
                // The fallback "Items" is only used when FirstCharToUpper returns null for a null
                // name.
                return BaseTextSource.GetText("LoadingMessage", entityName.FirstCharToUpper() ?? "Items");
            }

            if (!string.IsNullOrWhiteSpace(ErrorMessage))
            {
                return ErrorMessage;
            }

            if (Observables?.Count > 0)
            {
                return string.Empty;
            }

            return BaseTextSource.GetText("NoItemsMessage", entityName ?? "Items");
        }

        /// <summary>
        /// Current selected item
        /// </summary>
        public TObservable SelectedObservable
        {
            get => _selectedObservable;
            set => SetProperty(ref _selectedObservable, value);
        }

        /// <summary>
        /// Collection of observables
        /// </summary>
        public MvxObservableCollection<TObservable> Observables
        {
            get => _observables;
            protected set => SetProperty(ref _observables, value);
        }

        /// <summary>
        /// Collection of selected observables
        /// </summary>
        public virtual MvxObservableCollection<object> SelectedObservables
        {
            get => _selectedObservables;
            protected set => SetProperty(ref _selectedObservables, value);
        }

        #endregion

        #region Methods
        /// <summary>
        /// Initialize the presentation.
        /// </summary>
        /// 
        /// <returns>
        /// Stuurt aanroep door naar de datamanager
        /// </returns>
        public async Task<ServiceResult> Initialize()
        {
            // Any running load-more is cancelled first so it cannot add pages while the list
            // starts over.
            CancelLoadMore();
            // A second call while refreshing or loading more returns success without reloading, so
            // callers cannot tell it was skipped.
            if (Busy)
            {
                LogService.Info(this, "Initialze stopped, still busy");
                return new ServiceResult {Success = true};
            }

            try
            {
                // The old error is cleared before Refreshing is set, so the raised
                // CollectionMessage already reflects the new load.
                ErrorMessage = null;
                Refreshing = true;
                var result = await InitializeTask().ConfigureAwait(false);

                // Only reached when InitializeTask did not throw; a failed result still marks the
                // presentation as initialized.
                IsInitialized = true;

                return result;
            }
            catch (TaskCanceledException exception)
            {
                // Cancellation is reported as handled so callers show no alert for it.
                LogService.Info(this, "Initialize cancelled", exception.Message);
                return new ServiceResult { ErrorHandled = true };
            }
            finally
            {
                // Runs on success, cancellation and any other exception, so the list never stays
                // stuck in Busy.
                Refreshing = false;
                // NoItems has no setter that raises it, so it is raised here once loading is over.
                await RaisePropertyChanged(nameof(NoItems));
            }
        }

        protected virtual Task<ServiceResult> InitializeTask()
        {
            return Task.FromResult(ServiceResult.SuccessResult());
        }

        /// <summary>
        /// Load more data into the collection.
        /// </summary>
        /// 
        /// <returns>
        /// Stuurt aanroep door naar de datamanager
        /// </returns>
        public virtual Task<ServiceResult> LoadMore()
        {
            return Task.FromResult(ServiceResult.SuccessResult());
        }

        public virtual Task<ServiceResult> ReloadAllPages()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Get the details of an observable object.
        /// </summary>
        /// <param name="id">The id of the observable</param>
        /// <returns>A service result with on success a single observable</returns>
        public async Task<ServiceResult<TObservable>> GetDetails(int id)
        {
            // On failure the result passes through HandleServiceErrorResult, which may alert and
            // marks it handled.
            var serviceResult = await GetDetailsImpl(id);
            if (serviceResult.Success)
            {
                return serviceResult;
            }

            return HandleServiceErrorResult<TObservable>(serviceResult);
        }

        protected virtual Task<ServiceResult<TObservable>> GetDetailsImpl(int id)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Cancels both the initial load and any paging load.
        /// </summary>
        public void Cancel()
        {
            CancelInitialize();
            CancelLoadMore();
        }

        public virtual void CancelInitialize()
        {
        }

        public virtual void CancelLoadMore()
        {
        }

        public virtual async Task Refresh()
        {
            // Selection is kept when the refresh is skipped because a load is running.
            if (Busy)
            {
                return;
            }

            SelectedObservables?.Clear();

            await Initialize();
        }

        public virtual Task<ServiceResult> Delete(IList<object> items)
        {
            return Task.FromResult(ServiceResult.SuccessResult());
        }

        #endregion

        #region Error Handling

        /// <inheritdoc cref="PresentationBase.HandleServiceErrorResult{T}" />
        protected override ServiceResult<T> HandleServiceErrorResult<T>(ServiceResult result)
        {
            return ServiceResult.Copy<T>(HandleServiceErrorResult(result));
        }

        /// <summary>
        /// Handle a service result with a failed result. Certain error types are handled and other errors are shown in an alert.
        /// </summary>
        /// <param name="serviceResult"></param>
        /// <returns></returns>
        protected override ServiceResult HandleServiceErrorResult(ServiceResult serviceResult)
        {
            // A result that was already handled is returned untouched so no second log or alert
            // happens.
            if (serviceResult.ErrorHandled)
            {
                return serviceResult;
            }

            LogService.Error(this, serviceResult.ToString());

            // An invalid page empties the list and is turned into success, so the caller treats it
            // as no more data.
            if (serviceResult.Error == ServiceErrorType.InvalidPage)
            {
                Observables.Clear();
                return ServiceResult.SuccessResult();
            }

            // Invalid credentials empty the list but show no alert and set no ErrorMessage.
            if (serviceResult.Error == ServiceErrorType.InvalidCredentials)
            {
                Observables.Clear();
                serviceResult.ErrorHandled = true;
                return serviceResult;
            }

            // The error is stored so CollectionMessage shows it in place of the empty-list text.
            ErrorMessage = serviceResult.ErrorMessage ?? BaseTextSource.GetText("GenericLoadingError");

            // Alerts are only shown while the app is in the foreground; the error stays marked
            // handled either way.
            if (AppLifeCycle.InForeground)
            {
                UserDialogs.Alert(ErrorMessage, serviceResult.ErrorTitle);
            }

            serviceResult.ErrorHandled = true;

            return serviceResult;
        }

        #endregion

        protected void RaiseRefreshRelatedProperties()
        {
            RaisePropertyChanged(nameof(Busy));
            RaisePropertyChanged(nameof(ShowCollectionMessage));
            RaisePropertyChanged(nameof(CollectionMessage));
            RaisePropertyChanged(nameof(MoreDataAvailable));
        }

        /// <summary>
        /// True while either the initial load or a paging load is running.
        /// </summary>
        public virtual bool Busy => Refreshing || LoadingMore;
    }
}
