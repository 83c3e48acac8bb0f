/*
 * Presents a pageable, sortable list of quotes and is the entry point for editing one quote
 * together with its lines, progress entries and appointments. Every read and write goes to the
 * injected quotes service, which also holds the paging state. Filter and SearchTerm are turned
 * into a request DTO by GetFilterRequest for the first page and for each later page, and each
 * batch is ordered in memory by SortObservables before it enters Observables. After a successful
 * create, update or line change, the list is rebuilt from the service's stored data and the
 * list-related properties are raised again; a delete only removes the matching item locally.
 */
using AutoMapper;
using SOLTALIX.App.Core.ZaldelixPermissions;
using SOLTALIX.App.Core.Extensions;
using SOLTALIX.App.Core.Forms.Offertes;
using SOLTALIX.App.Core.Logging.Interfaces;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Core.Models.Filters;
using SOLTALIX.App.Core.Presentation.BaseTypes;
using SOLTALIX.App.Core.Presentation.Interfaces;
using SOLTALIX.App.Core.Services.Interfaces;
using SOLTALIX.App.Core.Utils;
using SOLTALIX.App.Core.ViewModels.Bestanden;
using SOLTALIX.App.Core.ViewModels.Offertes;
using SOLTALIX.App.Dto;
using MvvmCross;
using MvvmCross.Localization;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SOLTALIX.App.Core.Models.Service;
using SOLTALIX.App.Core.Models.View;
using SOLTALIX.App.Core.Services.BaseTypes;

namespace SOLTALIX.App.Core.Presentation
{
    public class OffertesPresentation : ListPresentationBase<Offerte>, IOffertesPresentation
    {
        private readonly IOffertesService _offertesService;
        private readonly IFilterService _filterService;
        private readonly ILogService _logService;
        private readonly IMapper _mapper;

        /// <summary>
        /// Null means no filter is active; GetFilterRequest and SortObservables both fall back to
        /// date-descending order in that case.
        /// </summary>
        private OffertesFilter _filter;
        /// <summary>
        /// Blank or whitespace-only values are sent to the service as null, so they never narrow
        /// the results.
        /// </summary>
        private string _searchTerm;


        /// <summary>
        /// Selects the permission entry that the base class uses for CanCreate, CanEdit and
        /// CanDelete, which guard the write methods below.
        /// </summary>
        protected override PermissionKey PermissionKey => PermissionKey.Offertes;

        /// <summary>
        /// Paging state belongs to the service, so this reflects whatever the service reports after
        /// its last GetData or LoadMoreData call.
        /// </summary>
        public override bool MoreDataAvailable => _offertesService.MoreDataAvailable();

        public override string CollectionMessage => GetCollectionMessage("offertes");

        /// <summary>
        /// A new binder is built on each read, keyed on the given namespace and type names.
        /// </summary>
        public IMvxLanguageBinder TextSource => new MvxLanguageBinder("SOLTALIX.App", "Offertes");


        public OffertesFilter Filter
        {
            get => _filter;
            // SetProperty only raises a change notification when the new value differs from the
            // stored one.
            set => SetProperty(ref _filter, value);
        }

        public string SearchTerm
        {
            get => _searchTerm;
            set => SetProperty(ref _searchTerm, value);
        }

        public OffertesPresentation(
            IUserService userService,
            IOffertesService offertesService,
            IFilterService filterService,
            ILogService logService,
            IMapper mapper) : base(userService)
        {
            _offertesService = offertesService;
            _filterService = filterService;
            _logService = logService;
            _mapper = mapper;
        }

        /// <summary>
        /// Loads the first page with the current filter and search term and replaces Observables
        /// with a new sorted collection rather than adding to it, so calling it again starts the
        /// list over. On failure the error goes through HandleServiceErrorResult and the failing
        /// result is returned with Observables unchanged.
        /// </summary>
        protected override async Task<ServiceResult> InitializeTask()
        {
            var serviceResult = await _offertesService.GetData(GetFilterRequest());
            if (serviceResult.Success)
            {
                Observables = new MvxObservableCollection<Offerte>(SortObservables(serviceResult.Result));
                return ServiceResult.SuccessResult();
            }

            HandleServiceErrorResult(serviceResult);
            return serviceResult;
        }

        public override async Task<ServiceResult> LoadMore()
        {
            // A call during another load, or after the last page, counts as success with nothing
            // added, so scroll handlers can call it freely; the reason is written to the info log.
            if (Busy || !MoreDataAvailable)
            {
                _logService.Info(this, $"LoadMore stopped, Busy: {Busy}, MoreDataAvailable: {MoreDataAvailable}", nameof(LoadMore));
                return ServiceResult.SuccessResult();
            }

            try
            {
                // LoadingMore stays true across the await and is reset in finally, even when the
                // service call throws.
                LoadingMore = true;

                var serviceResult = await _offertesService.LoadMoreData(GetFilterRequest());
                if (serviceResult.Success)
                {
                    // Only the new page is sorted before it is appended, so items already in the
                    // list are not reordered together with it.
                    Observables.AddRange(SortObservables(serviceResult.Result));
                    return ServiceResult.SuccessResult();
                }

                return HandleServiceErrorResult(serviceResult);
            }
            finally
            {
                LoadingMore = false;
            }
        }

        protected override async Task<ServiceResult<Offerte>> GetDetailsImpl(int id)
        {
            var result = await _offertesService.GetDetails(id);

            if (!result.Success)
            {
                return result;
            }

            var offerte = result.Result;

            // Totals rows are reshaped for display from the row list and both amounts; failed
            // results skip this and are returned untouched.
            offerte.TotalsRows = TotalsPresentationHelper.GetTotalsForDisplay(
                            offerte.TotalsRows, offerte.BedragExclusief, offerte.BedragInclusief);

            return ServiceResult.SuccessResult(offerte);
        }

        public async Task<ServiceResult<IList<OfferteVoortgang>>> GetVoortgang(int offerteId)
        {
            var result = await _offertesService.GetVoortgang(offerteId);

            if (!result.Success)
            {
                return HandleServiceErrorResult<IList<OfferteVoortgang>>(result);
            }

            // Newest progress entry first; the sorted copy replaces the list on the same result
            // object.
            result.Result = result.Result
                .OrderByDescending(v => v.Datum)
                .ToList();

            return result;
        }

        /// <summary>
        /// Returns a lazily ordered sequence that callers materialize when adding it to the
        /// collection. Without a filter, or for an unlisted sort option, order is date descending
        /// with the higher id first among equal dates.
        /// </summary>
        private IEnumerable<Offerte> SortObservables(IEnumerable<Offerte> offertes)
        {
            if (Filter == null)
            {
                return offertes
                    .OrderByDescending(x => x.Datum)
                    .ThenByDescending(x => x.Id);
            }

            switch (Filter.SortBy)
            {
                // Unlike the other options, no id tie-breaker is added here.
                case OfferteSortOptions.Datum:
                    return offertes
                        .OrderBy(x => x.Datum, Filter.SortDirection);
                case OfferteSortOptions.OfferteNummer:
                    // The id tie-breaker is always descending, whatever SortDirection is: two
                    // quotes with the same number and ids 4 and 9 show 9 first in both directions.
                    return offertes
                        .OrderBy(x => x.OfferteNummer, Filter.SortDirection)
                        .ThenByDescending(x => x.Id);
                case OfferteSortOptions.RelatieNaam:
                    return offertes
                        .OrderBy(x => x.RelatieNaam, Filter.SortDirection)
                        .ThenByDescending(x => x.Id);
                case OfferteSortOptions.TotaalExcl:
                    return offertes
                        .OrderBy(x => x.BedragExclusief, Filter.SortDirection)
                        .ThenByDescending(x => x.Id);
                case OfferteSortOptions.TotaalIncl:
                    return offertes
                        .OrderBy(x => x.BedragInclusief, Filter.SortDirection)
                        .ThenByDescending(x => x.Id);
                default:
                    return offertes
                        .OrderByDescending(x => x.Datum)
                        .ThenByDescending(x => x.Id);
            }
        }

        /// <summary>
        /// Since basefilter can be null
        /// This method provides a not null filter
        /// </summary>
        private OffertesFilterRequestDto GetFilterRequest()
        {
            // With no filter, a fresh one with descending direction is mapped, so Filter itself
            // stays null while the request still carries a direction.
            var request = _mapper.Map<OffertesFilterRequestDto>(Filter ?? new OffertesFilter { SortDirection = System.ComponentModel.ListSortDirection.Descending });
            request.SearchTerm = string.IsNullOrWhiteSpace(SearchTerm) ? null : SearchTerm;
            return request;
        }

        /// <summary>
        /// Saves the form values as the active filter, or clears the filter when every field is
        /// empty or default, so an emptied form never leaves an empty filter stored. A null form
        /// throws ArgumentNullException.
        /// </summary>
        public void SaveFilter(OfferteFilterForm filterForm)
        {
            if (filterForm == null)
            {
                throw new ArgumentNullException(nameof(filterForm));
            }

            if (filterForm.AllFieldsEmptyOrDefault())
            {
                ClearFilter();
            }
            else
            {
                // Created only when missing; an existing filter is updated in place, so
                // SetProperty is not called and no change notification for Filter is raised in
                // that case.
                Filter ??= new OffertesFilter();
                filterForm.UpdateModel(Filter);
                // Stored after the form has written into the model, so the stored filter holds the
                // new values.
                _filterService.StoreFilter(Filter);
            }
        }

        /// <summary>
        /// Line changes are allowed when the user may either edit or create; the service result
        /// then goes through HandleOfferteregelResult, which returns freshly loaded details rather
        /// than the service's own result.
        /// </summary>
        public async Task<ServiceResult<Offerte>> CreateOfferteRegel(int offerteId, ProductDienstRegel regel)
        {
            if (!CanEdit && !CanCreate)
            {
                throw PermissionException.NotGranted(PermissionType.Create);
            }

            var serviceResult = await _offertesService.CreateOfferteregel(offerteId, regel);
            return await HandleOfferteregelResult(serviceResult);
        }

        public async Task<ServiceResult<Offerte>> UpdateOfferteRegel(int offerteId, ProductDienstRegel regel)
        {
            if (!CanEdit && !CanCreate)
            {
                throw PermissionException.NotGranted(PermissionType.Update);
            }

            var serviceResult = await _offertesService.UpdateOfferteRegel(offerteId, regel);

            return await HandleOfferteregelResult(serviceResult);
        }

        public async Task<ServiceResult<Offerte>> UpdateMultipleOfferteRegels(int offerteId, List<ProductDienstRegel> regelsToUpdate)
        {
            if (!CanEdit && !CanCreate)
            {
                throw PermissionException.NotGranted(PermissionType.Update);
            }

            // The loading dialog is hidden in finally, so it closes on every return and on any
            // exception inside the try.
            await UserDialogs.ShowDefaultLoading();
            try
            {
                var serviceResult = await _offertesService.UpdateMultipleOfferteRegels(offerteId, regelsToUpdate);

                if (!serviceResult.Success)
                {
                    _logService.Error(this, serviceResult.ToString(), null, nameof(UpdateMultipleOfferteRegels));
                    return serviceResult;
                }

                // Refreshes the list from stored data, then reshapes totals on the quote the
                // service returned; unlike the single-line methods, no details reload happens
                // here.
                await UpdateCollection();
                RaiseListModifiedChanged();

                //Update the totals
                serviceResult.Result.TotalsRows = TotalsPresentationHelper.GetTotalsForDisplay(
                            serviceResult.Result.TotalsRows, serviceResult.Result.BedragExclusief, serviceResult.Result.BedragInclusief);

                return ServiceResult.SuccessResult(serviceResult.Result);
            }
            finally
            {
                UserDialogs.HideLoading();
            }
        }

        public async Task<ServiceResult<Offerte>> DeleteOfferteRegel(int offerteId, int regelId)
        {
            if (!CanEdit && !CanCreate)
            {
                throw PermissionException.NotGranted(PermissionType.Update);
            }

            var serviceResult = await _offertesService.DeleteOfferteregel(offerteId, regelId);
            return await HandleOfferteregelResult(serviceResult);
        }

        /// <summary>
        /// Progress failures are logged and returned unchanged, and the list is not refreshed after
        /// any progress change.
        /// </summary>
        public async Task<ServiceResult<OfferteVoortgang>> CreateVoortgang(int offerteId, OfferteVoortgang voortgang)
        {
            if (!CanEdit && !CanCreate)
            {
                throw PermissionException.NotGranted(PermissionType.Create);
            }

            var result = await _offertesService.CreateVoortgang(offerteId, voortgang);

            if (!result.Success)
            {
                _logService.Error(this, result.ToString(), null, nameof(CreateVoortgang));
            }

            return result;
        }

        public async Task<ServiceResult<OfferteVoortgang>> UpdateVoortgang(int offerteId, OfferteVoortgang voortgang)
        {
            if (!CanEdit && !CanCreate)
            {
                throw PermissionException.NotGranted(PermissionType.Create);
            }

            var result = await _offertesService.UpdateVoortgang(offerteId, voortgang);

            if (!result.Success)
            {
                _logService.Error(this, result.ToString(), null, nameof(UpdateVoortgang));
            }

            return result;
        }

        public async Task<ServiceResult> DeleteVoortgang(int offerteId, int offerteVoortgangId)
        {
            if (!CanEdit && !CanCreate)
            {
                throw PermissionException.NotGranted(PermissionType.Create);
            }

            var result = await _offertesService.DeleteVoortgang(offerteId, offerteVoortgangId);

            if (!result.Success)
            {
                _logService.Error(this, result.ToString(), null, nameof(DeleteVoortgang));
            }


            return result;
        }

        /// <summary>
        /// Reading progress details needs the same edit-or-create permission as changing them, so a
        /// user with neither gets a PermissionException here.
        /// </summary>
        public async Task<ServiceResult<OfferteVoortgang>> GetVoortgangDetails(int offerteId, int offerteVoortgangId)
        {
            if (!CanEdit && !CanCreate)
            {
                throw PermissionException.NotGranted(PermissionType.Create);
            }

            var result = await _offertesService.GetVoortgangDetails(offerteId, offerteVoortgangId);

            if (!result.Success)
            {
                _logService.Error(this, result.ToString(), null, nameof(GetVoortgangDetails));
            }

            return result;
        }

        /// <summary>
        /// Opens the quote form; when it completes with a quote, the details page for that quote
        /// opens as a modal, and a null quote opens nothing further. The returned task finishes
        /// with the form navigation, not the later details navigation.
        /// </summary>
        public Task NavigateToNewOfferte()
        {
            var parameter = new OfferteFormViewModel.Parameter()
            {
                OnCompletionAction = (offerte) =>
                {
                    if (offerte == null)
                    {
                        return;
                    }

                    Mvx.IoCProvider.Resolve<IMvxNavigationService>().NavigateAsModal<OfferteDetailsViewModel, OfferteDetailsViewModel.Parameter>(new OfferteDetailsViewModel.Parameter()
                    {
                        OfferteId = offerte.Id
                    });
                }
            };

            return Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<OfferteFormViewModel, OfferteFormViewModel.Parameter>(parameter);
        }

        /// <summary>
        /// Creating needs CanCreate alone, unlike line and progress changes, which accept edit or
        /// create.
        /// </summary>
        public async Task<ServiceResult<Offerte>> Create(Offerte offerte)
        {
            if (!CanCreate)
            {
                throw PermissionException.NotGranted(PermissionType.Create);
            }

            var result = await _offertesService.CreateOfferte(offerte);

            if (!result.Success)
            {
                _logService.Error(this, result.ToString(), null, nameof(Create));
                return result;
            }

            // The list is rebuilt from stored data instead of inserting the result, so the new
            // quote lands where SortObservables places it.
            await UpdateCollection();
            RaiseListModifiedChanged();

            return result;
        }

        public async Task<ServiceResult<Offerte>> Update(Offerte offerte)
        {
            if (!CanEdit)
            {
                throw PermissionException.NotGranted(PermissionType.Update);
            }

            var result = await _offertesService.UpdateOfferte(offerte);

            if (!result.Success)
            {
                _logService.Error(this, result.ToString(), null, nameof(Update));
                return result;
            }

            await UpdateCollection();
            RaiseListModifiedChanged();

            // Totals are reshaped only on the returned quote, after the list refresh, so list
            // items keep the values from storage.
            result.Result.TotalsRows = TotalsPresentationHelper.GetTotalsForDisplay(
                            result.Result.TotalsRows, result.Result.BedragExclusief, result.Result.BedragInclusief);

            return result;
        }

        public async Task<ServiceResult> Delete(int offerteId)
        {
            if (!CanDelete)
            {
                throw PermissionException.NotGranted(PermissionType.Delete);
            }

            var result = await _offertesService.DeleteOfferte(offerteId);

            if (!result.Success)
            {
                _logService.Error(this, result.ToString(), null, nameof(Delete));
                return result;
            }

            // Only the local list changes; there is no reload from storage or the service after a
            // delete.
            Observables.Remove(x => x.Id == offerteId);

            RaiseListModifiedChanged();

            return result;
        }

        /// <summary>
        /// Setting Filter to null makes later requests and sorting fall back to date descending,
        /// and removing the stored filter keeps it from being restored.
        /// </summary>
        public void ClearFilter()
        {
            Filter = null;
            _filterService.RemoveCurrentFilter<OffertesFilter>();
        }

        /// <summary>
        /// Passes the service's next quote number through with no permission check or error
        /// handling.
        /// </summary>
        public Task<string> GetNextData()
        {
            return _offertesService.GetNextOfferteNummer();
        }

        /// <summary>
        /// Sends the quote by email, then reloads its progress entries newest first for the caller.
        /// A failed send returns the error in a list-typed result; a failed reload still counts as
        /// success, but with a null list.
        /// </summary>
        public async Task<ServiceResult<IList<OfferteVoortgang>>> SendEmail(EmailOfferte emailModel)
        {
            var result = await _offertesService.EmailOfferte(emailModel);

            if (!result.Success)
            {
                _logService.Error(this, result.Error.ToString(), null, nameof(SendEmail));
                return ServiceResult.Copy<IList<OfferteVoortgang>>(result);
            }

            var voortgangen = await GetVoortgang(emailModel.OfferteId);

            return ServiceResult.SuccessResult(voortgangen.Success ? voortgangen.Result : null);
        }

        /// <summary>
        /// Same pattern as GetVoortgang: newest appointment first on the same result object.
        /// </summary>
        public async Task<ServiceResult<IList<OfferteAfspraak>>> GetAfspraken(int offerteId)
        {
            var result = await _offertesService.GetAfspraken(offerteId);

            if (!result.Success)
            {
                return HandleServiceErrorResult<IList<OfferteAfspraak>>(result);
            }

            result.Result = result.Result
                .OrderByDescending(v => v.Datum)
                .ToList();

            return result;
        }

        public async Task<ServiceResult<OfferteAfspraak>> CreateAfspraak(int offerteId, OfferteAfspraak afspraak)
        {
            if (!CanEdit && !CanCreate)
            {
                throw PermissionException.NotGranted(PermissionType.Create);
            }

            // Unlike progress entries, failed appointment creates and edits go through
            // HandleServiceErrorResult instead of only being logged.
            var result = await _offertesService.CreateAfspraak(offerteId, afspraak);

            if (!result.Success)
            {
                return HandleServiceErrorResult<OfferteAfspraak>(result);
            }

            return result;
        }

        public async Task<ServiceResult<OfferteAfspraak>> EditAfspraak(int offerteId, OfferteAfspraak afspraak)
        {
            if (!CanEdit && !CanCreate)
            {
                throw PermissionException.NotGranted(PermissionType.Create);
            }

            var result = await _offertesService.UpdateAfspraak(offerteId, afspraak);

            if (!result.Success)
            {
                return HandleServiceErrorResult<OfferteAfspraak>(result);
            }

            return result;
        }

        /// <summary>
        /// Failed appointment deletes are only logged and returned, and the list is left alone.
        /// </summary>
        public async Task<ServiceResult> DeleteAfspraak(int offerteId, int afspraakId)
        {
            if (!CanEdit && !CanCreate)
            {
                throw PermissionException.NotGranted(PermissionType.Create);
            }

            var result = await _offertesService.DeleteAfspraak(offerteId, afspraakId);

            if (!result.Success)
            {
                _logService.Error(this, result.ToString(), null, nameof(DeleteAfspraak));
            }

            return result;
        }

        /// <summary>
        /// Shared tail of the single-line methods: a failure is logged and returned exactly as the
        /// service gave it.
        /// </summary>
        private async Task<ServiceResult<Offerte>> HandleOfferteregelResult(
            ServiceResult<Offerte> serviceResult)
        {
            if (!serviceResult.Success)
            {
                _logService.Error(this, serviceResult.ToString(), null, nameof(HandleOfferteregelResult));
                return serviceResult;
            }

            // After a line changes, the quote details are loaded again so the caller, and the list
            // rebuilt after them, get totals worked out by the server, not only the changed line.
            var details = await GetDetails(serviceResult.Result.Id);
            // The list refresh and notifications follow the details reload and run even when that
            // reload fails, because its result is not checked; the caller receives the reload's
            // result.
            await UpdateCollection();
            RaiseListModifiedChanged();
            return details;
        }

        /// <summary>
        /// Downloads the quote's PDF and opens a preview titled with the quote number, using the
        /// path the download returned. Service errors are handled and no preview opens; the loading
        /// dialog closes in finally in every case, including when navigation throws.
        /// </summary>
        public async Task OpenPdf(Offerte offerte)
        {
            try
            {
                await UserDialogs.ShowDefaultLoading();

                var serviceResult = await _offertesService.DownloadOfferte(offerte.Id);

                if (!serviceResult.Success)
                {
                    HandleServiceErrorResult(serviceResult);
                    return;
                }

                var parameter = new PdfPreviewViewModel.Parameter()
                {
                    DisplayName = offerte.OfferteNummer,
                    FullPath = serviceResult.Result
                };

                await Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<PdfPreviewViewModel, PdfPreviewViewModel.Parameter>(parameter);
            }
            finally
            {
                UserDialogs.HideLoading();
            }
        }

        /// <summary>
        /// Works out totals from the quote's lines as amounts excluding VAT, then writes the rows
        /// and both amounts onto the same quote object it returns. On failure the quote is left
        /// untouched and the error is copied into an Offerte-typed result.
        /// </summary>
        private async Task<ServiceResult<Offerte>> UpdateTotals(Offerte offerte)
        {
            var totalsResult = await TotalsPresentationHelper.CalculateFactuurTotals(
                InclusiefExclusiefBtw.ExclusiefBtw, offerte.OfferteRegels);

            if (!totalsResult.Success)
            {
                _logService.Error(this, totalsResult.ToString(), null, nameof(UpdateTotals));
                return ServiceResult.Copy<Offerte>(totalsResult);
            }

            var factuurTotalsResult = totalsResult.Result;

            //Set all totals
            offerte.TotalsRows = factuurTotalsResult.TotalsRows;
            offerte.BedragExclusief = factuurTotalsResult.TotaalExclusiefBtw;
            offerte.BedragInclusief = factuurTotalsResult.TotaalInclusiefBtw;

            return ServiceResult.SuccessResult(offerte);
        }

        private async Task UpdateCollection()
        {
            // Reads the service's stored data synchronously instead of calling the server; when
            // that fails, the list keeps its current items and no notification is raised.
            var serviceResult = _offertesService.GetDataFromStorage();

            if (!serviceResult.Success)
            {
                return;
            }

            // ReplaceWith swaps the whole contents, and the new order follows the current Filter
            // at the time of the refresh.
            Observables.ReplaceWith(SortObservables(serviceResult.Result));
            await RaisePropertyChanged("NoItems");
        }

        /// <summary>
        /// Raises NoItems, CollectionMessage and ShowCollectionMessage so views bound to the empty
        /// state and the list message update after the list changes.
        /// </summary>
        private async Task RaiseListModifiedChanged()
        {
            await RaisePropertyChanged("NoItems");
            await RaisePropertyChanged(nameof(CollectionMessage));
            await RaisePropertyChanged(nameof(ShowCollectionMessage));
        }
    }
}
