/*
 * Shared list presentation for relaties and leden. It loads, pages, reloads, creates, updates and
 * deletes Relatie items through an IRelatieServiceBase, and it keeps Observables sorted by
 * Bedrijf. Subclasses supply a filter request, which is rebuilt from current state for every
 * fetch, and they say whether a create needs a full reload. Custom fields are loaded with the
 * initial data, from cache first and otherwise from the service. Create, Update and Delete check
 * the inherited permission flags before calling the service, then bring Observables in line with
 * the result and raise the list-related property changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using SOLTALIX.App.Core.ZaldelixPermissions;
using SOLTALIX.App.Core.Extensions;
using SOLTALIX.App.Core.Logging.Interfaces;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Core.Presentation.BaseTypes;
using SOLTALIX.App.Core.Services.BaseTypes;
using SOLTALIX.App.Core.Services.Interfaces;
using SOLTALIX.App.Core.ViewModels.Relaties;
using SOLTALIX.App.Core.Wrappers.Interfaces;
using SOLTALIX.App.Dto.Interfaces;
using MvvmCross;
using MvvmCross.Localization;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;

namespace SOLTALIX.App.Core.Presentation.Relaties
{
    /// <summary>
    /// Common base class for relaties and leden
    /// </summary>
    public abstract class RelatieBasePresentation
        : ListPresentationBase<Relatie>, IRelatieBasePresentation
    {
        /// <summary>
        /// Used to map service custom fields to RelatieCustomField, and to copy an updated relatie
        /// onto the list item already shown.
        /// </summary>
        protected AutoMapper.IMapper Mapper { get; }

        /// <summary>
        /// Localized texts from the Relatie section, used for the snackbar messages on add and
        /// delete.
        /// </summary>
        public IMvxLanguageBinder TextSource { get; } = new MvxLanguageBinder("SOLTALIX.App", "Relatie");

        private readonly ILogService _logService;
        private readonly ICustomFieldService _customFieldService;
        private readonly ISnackbar _snackbar;
        private readonly IRelatieServiceBase _relatieService;

        /// <summary>
        /// Stays null until GetRelatedData has run. CustomFields exposes it as is.
        /// </summary>
        private IList<RelatieCustomField> _customFields;
        private string _searchTerm;

        public abstract bool IncludeInactieveLeden { get; set; }

        protected override PermissionKey PermissionKey => PermissionKey.Relaties;

        /// <summary>
        /// The service answers this with a null argument, so this class keeps no paging state of
        /// its own.
        /// </summary>
        public override bool MoreDataAvailable => _relatieService.MoreDataAvailable(null);

        public string SearchTerm
        {
            get => _searchTerm;
            set => SetProperty(ref _searchTerm, value);
        }

        protected RelatieBasePresentation(IRelatieServiceBase service, AutoMapper.IMapper mapper, ILogService logService, IUserService userService, ICustomFieldService customFieldService, ISnackbar snackbar) : base(userService)
        {
            _relatieService = service;
            Mapper = mapper;
            _logService = logService;
            _customFieldService = customFieldService;
            _snackbar = snackbar;
        }

        /// <summary>
        /// Called anew for each fetch, so the current SearchTerm and any subclass filter apply.
        /// </summary>
        protected abstract IListRequestDto GetFilterRequest();
        /// <summary>
        /// Create reads this to choose between a full reload and a refresh from storage.
        /// </summary>
        protected abstract bool ShouldReloadAfterCreate();

        /// <summary>
        /// On service failure the error is handled and that result is returned, and neither the
        /// list nor the custom fields are touched. On success the custom fields are loaded first,
        /// and then Observables is replaced with a sorted collection.
        /// </summary>
        protected override async Task<ServiceResult> InitializeTask()
        {
            var result = await _relatieService.GetData(GetFilterRequest());

            if (!result.Success)
            {
                HandleServiceErrorResult(result);
                return result;
            }

            // Errors from the custom-field load are handled inside that call, and initialization
            // still goes on to build the list.
            await GetRelatedData();

            Observables = new MvxObservableCollection<Relatie>(SortObservables(result.Result));

            // Marks this as a fresh load. ReloadAllPages sets the flag to true instead.
            DidReloadList = false;

            return ServiceResult.SuccessResult();
        }

        public async Task GetRelatedData()
        {
            await GetCustomFieldsFromDaoOrService();
        }

        /// <summary>
        /// Returns success without doing any work when busy or when the service reports no more
        /// data, so repeated scroll triggers cause no extra fetches.
        /// </summary>
        public override async Task<ServiceResult> LoadMore()
        {
            if (Busy || !MoreDataAvailable)
            {
                _logService.Info(this, $"LoadMore stopped, Busy: {Busy}, MoreDataAvailable: {MoreDataAvailable}");
                return ServiceResult.SuccessResult();
            }
            try
            {
                LoadingMore = true;

                var result = await _relatieService.LoadMoreData(GetFilterRequest());

                if (!result.Success)
                {
                    HandleServiceErrorResult(result);
                    return result;
                }

                // Each page is sorted on its own and appended after the items already in the list.
                Observables.AddRange(SortObservables(result.Result));

                DidReloadList = false;

                return ServiceResult.SuccessResult();
            }
            finally
            {
                // Runs on success, on failure and on an exception, so LoadingMore never stays set.
                LoadingMore = false;
            }
        }

        /// <summary>
        /// Refetches all loaded pages in one service call and replaces the collection. Create and
        /// Update depend on this replacement when they look up ScrollToObject afterwards.
        /// </summary>
        public override async Task<ServiceResult> ReloadAllPages()
        {
            if (Busy)
            {
                _logService.Info(this, $"ReloadAllPages stopped, Busy: {Busy}");
                return ServiceResult.SuccessResult();
            }
            try
            {
                Refreshing = true;

                var result = await _relatieService.ReloadAllPages(GetFilterRequest());

                if (!result.Success)
                    return HandleServiceErrorResult(result);

                Observables = new MvxObservableCollection<Relatie>(SortObservables(result.Result));

                // Raised explicitly because the new collection may be empty.
                await RaisePropertyChanged(nameof(NoItems));

                DidReloadList = true;

                return ServiceResult.SuccessResult();
            }
            finally
            {
                Refreshing = false;
            }
        }

        public override void CancelInitialize()
        {
            // Cancellation is delegated to the service. The same holds for CancelLoadMore below.
            _relatieService.CancelGetData();
        }

        public override void CancelLoadMore()
        {
            _relatieService.CancelLoadMore();
        }

        protected override Task<ServiceResult<Relatie>> GetDetailsImpl(int id)
        {
            return _relatieService.GetDetails(id);
        }

        /// <summary>
        /// Uses the same key and direction as the filter requests, Bedrijf ascending.
        /// </summary>
        private IEnumerable<Relatie> SortObservables(IEnumerable<Relatie> relaties)
        {
            return relaties.OrderBy(x => x.Bedrijf, ListSortDirection.Ascending);
        }

        /// <param name="id">The id of the relatie you are looking for</param>
        /// <param name="updateFromBackendIfNeeded">When this boolean is true and there are no complete details for the
        /// relatie it will try to fill the relatie in with the details from the API. False: if there are no complete details then return what is available in the cache.</param>
        /// <returns>The relatie from the cache, preferable with complete details</returns>
        public async Task<ServiceResult<Relatie>> GetFromCache(int id, bool updateFromBackendIfNeeded = true)
        {
            var relatie = _relatieService.GetItemByIdFromStorage(id);
            // With the flag false, the cached value is returned as is, even when it is null. With
            // the flag true, a missing or incomplete entry falls through to a backend fetch by
            // GetDetails.
            if (updateFromBackendIfNeeded == false || (relatie != null && relatie.HasCompleteDetails))
            {
                return ServiceResult.SuccessResult(relatie);
            }
            return await GetDetails(id);
        }

        /// <summary>
        /// An empty cached list counts as missing and leads to a service call. Cached fields are
        /// used without mapping, while service results are mapped. On failure _customFields keeps
        /// its previous value.
        /// </summary>
        private async Task<ServiceResult> GetCustomFieldsFromDaoOrService()
        {
            var customFieldsFromDao = _customFieldService.GetCustomFieldsFromCache();
            if (customFieldsFromDao != null && customFieldsFromDao.Any())
            {
                _customFields = customFieldsFromDao;
                return ServiceResult.SuccessResult();
            }

            var customFieldsResult = await _customFieldService.GetCustomFields();
            if (customFieldsResult.Success)
            {
                _customFields = Mapper.Map<IList<RelatieCustomField>>(customFieldsResult.Result);
                return ServiceResult.SuccessResult();
            }

            return HandleServiceErrorResult(customFieldsResult);
        }

        public IList<RelatieCustomField> CustomFields => _customFields;

        /// <summary>
        /// Opens the relatie form with a completion callback. When the form reports a created
        /// relatie, a snackbar appears whose Show action opens that relatie's details as a modal.
        /// When the reported relatie is null, nothing is shown.
        /// </summary>
        public Task AddRelatie(bool isLid)
        {
            var parameter = new RelatieFormViewModel.Parameter
            {
                OnCompletionAction = (createdRelatie, isLidInner) =>
                {
                    if (createdRelatie == null)
                        return;

                    // The text is chosen from the flag the form passes back, not from the isLid
                    // argument of this method.
                    var message = isLidInner
                        ? TextSource.GetText("LidAdded")
                        : TextSource.GetText("Added");

                    _snackbar.ShowSnackbar(
                        message,
                        SnackbarDuration.Long,
                        SharedTextSource.GetText("Show"),
                        async () => await Mvx.IoCProvider.Resolve<IMvxNavigationService>()
                            .NavigateAsModal<RelatieDetailsViewModel, RelatieDetailsViewModel.Parameters>(
                                new RelatieDetailsViewModel.Parameters
                                {
                                    IsLid = isLidInner,
                                    RelatieId = createdRelatie.Id
                                }));
                },
                IsLid = isLid,
            };

            // The navigation service is resolved from the IoC container on each call.
            return Mvx.IoCProvider.Resolve<IMvxNavigationService>()
                .Navigate<RelatieFormViewModel, RelatieFormViewModel.Parameter>(parameter);
        }

        /// <summary>
        /// Throws when create is not permitted. The service's last argument is true when the list
        /// is not initialized or no reload is wanted. For example, an initialized LedenPresentation
        /// with inactive leden hidden gives !true || !false = true, while an initialized
        /// RelatiePresentation gives !true || !true = false.
        /// </summary>
        public async Task<ServiceResult<Relatie>> Create(Relatie relatie, IEnumerable<MailingLijst> mailingList)
        {
            if (!CanCreate)
                throw PermissionException.NotGranted(PermissionType.Create);

            var shouldReloadAfterCreate = ShouldReloadAfterCreate();
            var result = await _relatieService.Create(relatie, mailingList, !IsInitialized || !shouldReloadAfterCreate);
            if (!result.Success)
            {
                _logService.Error(this, result.ToString());
                return result;
            }

            // A full reload replaces Observables, so the new item is looked up in the new
            // collection by the id the service returned.
            if (IsInitialized && shouldReloadAfterCreate)
            {
                await ReloadAllPages();

                // Manually set the ScrollToObject, because it gets overwritten by ReloadAllPages
                ScrollToObject = Observables.FirstOrDefault(u => u.Id == result.Result.Id);
            }
            else
            {
                // Without a reload, the list is rebuilt from the service's storage, and then the
                // count-dependent properties are raised.
                await UpdateCollection();
                RaiseListModifiedChanged();
            }

            return ServiceResult.SuccessResult(result.Result);
        }

        /// <summary>
        /// Throws when edit is not permitted. When the list is initialized, the returned values are
        /// copied onto the item shown, all pages are reloaded, and the view scrolls to the updated
        /// item. When the list is not initialized, only the service update happens.
        /// </summary>
        public async Task<ServiceResult> Update(Relatie relatie, bool machtigingDoorvoeren)
        {
            if (!CanEdit)
                throw PermissionException.NotGranted(PermissionType.Update);

            var result = await _relatieService.Update(relatie, machtigingDoorvoeren);
            if (!result.Success)
            {
                _logService.Error(this, result.ToString());
                return result;
            }

            if (IsInitialized)
            {
                // Mapping onto the existing instance lets any other holder of that object see the
                // new values.
                var updatedRelatie = Observables.FirstOrDefault(x => x.Id == relatie.Id);
                if (updatedRelatie != null)
                    Mapper.Map(result.Result, updatedRelatie);

                await ReloadAllPages();

                ScrollToObject = Observables.FirstOrDefault(u => u.Id == result.Result.Id);
            }

            return ServiceResult.SuccessResult(result.Result);
        }

        /// <summary>
        /// Replaces the contents in place, so the same collection instance stays bound. If the
        /// storage read fails, the list is left unchanged.
        /// </summary>
        private async Task UpdateCollection()
        {
            var result = _relatieService.GetDataFromStorage();
            if (result.Success)
            {
                Observables.ReplaceWith(SortObservables(result.Result));
                await RaisePropertyChanged(nameof(NoItems));
            }
        }

        /// <summary>
        /// These three properties depend on the item count, so they are raised after any change
        /// made outside a reload.
        /// </summary>
        private async Task RaiseListModifiedChanged()
        {
            await RaisePropertyChanged(nameof(NoItems));
            await RaisePropertyChanged(nameof(CollectionMessage));
            await RaisePropertyChanged(nameof(ShowCollectionMessage));
        }

        public async Task<(string, BedrijfParticulier)> GetNextData()
        {
            return await _relatieService.GetNextData();
        }

        public async Task OpenEdit(RelatieFormViewModel.Parameter parameter)
        {
            // A null parameter throws. Unlike AddRelatie, this method attaches no completion
            // callback to the parameter.
            if (parameter == null)
                throw new ArgumentNullException(nameof(parameter));

            await Mvx.IoCProvider.Resolve<IMvxNavigationService>()
                .Navigate<RelatieFormViewModel, RelatieFormViewModel.Parameter>(parameter);
        }

        /// <summary>
        /// The permission check comes before the null check, so a caller without delete rights gets
        /// an exception even for null. A null relatie returns a ServiceResult that carries the
        /// NoItemsSelected message instead of throwing.
        /// </summary>
        public async Task<ServiceResult> Delete(Relatie relatie)
        {
            if (!CanDelete)
                throw PermissionException.NotGranted(PermissionType.Delete);

            if (relatie == null)
                return new ServiceResult()
                {
                    ErrorMessage = BaseTextSource.GetText("NoItemsSelected", "relatie")
                };

            var result = await _relatieService.Delete(relatie.Id);
            if (!result.Success)
            {
                _logService.Error(this, result.ToString());
                return result;
            }

            // Matches by Id, not by reference, so another instance with the same Id is also
            // matched.
            Observables.Remove(x => x.Id == relatie.Id);

            RaiseListModifiedChanged();

            // Bedrijf is formatted into the Deleted text before the analytics event is tracked.
            _snackbar.ShowSnackbar(
                string.Format(TextSource.GetText("Deleted"), relatie.Bedrijf),
                SnackbarDuration.Long);

            AnalyticsService.TrackEvent(Constants.AnalyticsEvents.Relatie.Delete);

            return ServiceResult.SuccessResult();
        }

        /// <summary>
        /// On success, every returned mailing list is marked selected before the result is
        /// returned. On failure, the error is handled and the same result is returned.
        /// </summary>
        public async Task<ServiceResult<IList<MailingLijst>>> GetMailingLijsten(int relatieId)
        {
            var result = await _relatieService.GetMailingLijsten(relatieId);
            if (result.Success)
            {
                foreach (var mailingLijst in result.Result)
                {
                    mailingLijst.IsSelected = true;
                }

                return result;
            }

            HandleServiceErrorResult(result);
            return result;
        }

        public async Task<ServiceResult> UpdateMailingLijst(int relatieId, IEnumerable<MailingLijst> mailingList)
        {
            var result = await _relatieService.UpdateMailinglijst(relatieId, mailingList);
            // On success a plain success result is returned in place of the service's own result.
            if (result.Success)
                return ServiceResult.SuccessResult();
            HandleServiceErrorResult(result);
            return result;
        }
    }
}
