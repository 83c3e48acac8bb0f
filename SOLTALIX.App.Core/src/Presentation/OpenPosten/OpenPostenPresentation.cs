/*
 * Shows a paged list of open items for one of two types, debtors or creditors, and lets the user
 * switch between them. Each type keeps its own stored filter and its own "already loaded" flag.
 * InitializeTask fetches the first page through the open-items service, replaces the list (sorted
 * by the active filter) and records the total outstanding amount. LoadMore appends further pages
 * in the same way. SwitchType either runs Initialize again or restores that type's data from the
 * service's storage, and clearing a type's filter resets its flag and stored data so the next
 * switch fetches it afresh. The detail, attachment and invoice helpers work on the selected item,
 * merging fetched data into it through the mapper or opening a view by navigation.
 */
using AutoMapper;
using SOLTALIX.App.Core.ZaldelixPermissions;
using SOLTALIX.App.Core.Extensions;
using SOLTALIX.App.Core.Logging.Interfaces;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Core.Models.Filters;
using SOLTALIX.App.Core.Presentation.BaseTypes;
using SOLTALIX.App.Core.Presentation.Interfaces;
using SOLTALIX.App.Core.Services.BaseTypes;
using SOLTALIX.App.Core.Services.Interfaces;
using SOLTALIX.App.Core.ViewModels.Bestanden;
using SOLTALIX.App.Core.ViewModels.OpenPosten;
using SOLTALIX.App.Dto;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;

namespace SOLTALIX.App.Core.Presentation.OpenPosten
{
    /// <summary>
    /// The type shown and the type the filter is stored under are always the same, because both
    /// change together in SwitchType.
    /// </summary>
    public class OpenPostenPresentation : ListPresentationBase<OpenPost>, IOpenPostenPresentation
    {
        private readonly IOpenPostenService _openPostenService;
        private readonly IFilterService _filterService;
        private readonly IFacturenService _facturenService;
        private readonly IMapper _mapper;
        private readonly ILogService _logService;
        /// <summary>
        /// Holds the filter for the active type only. A null value means no filter:
        /// GetFilterRequest then sends null, and sorting falls back to MutatieDatum ascending.
        /// </summary>
        private OpenPostenFilter _openPostenFilter;
        private double? _totalOpenstaandBedrag;
        /// <summary>
        /// These flags are set to true only by a successful InitializeTask for their type and set
        /// to false only by ClearFilter. SwitchType reads them to choose between fetching and
        /// reading from storage.
        /// </summary>
        private bool _crediteurenInitialized;
        private bool _debiteurenInitialized;

        protected override PermissionKey PermissionKey => PermissionKey.OpenPosten;
        public IMvxNavigationService NavigationService { get; }
        public OpenPostType OpenPostType { get; private set; }
        public IMvxAsyncCommand LoadMoreCommand { get; private set; }
        /// <summary>
        /// Delegates to the service per type, so the answer follows whichever type is active at the
        /// moment.
        /// </summary>
        public override bool MoreDataAvailable => _openPostenService.MoreOpenPostenAvailable(OpenPostType);
        public override string CollectionMessage => GetCollectionMessage("open posten");
        public double? TotalOpenstaandBedrag { get => _totalOpenstaandBedrag; set => SetProperty(ref _totalOpenstaandBedrag, value); }
        public OpenPostenFilter OpenPostenFilter { get => _openPostenFilter; set => SetProperty(ref _openPostenFilter, value); }

        public OpenPostenPresentation(IOpenPostenService openPostenService, IUserService userService, IDashboardPresentation dashboardPresentation,
            IFilterService filterService, IFacturenService facturenService, IMapper mapper, ILogService logService) : base(userService)
        {
            _openPostenService = openPostenService;
            _filterService = filterService;
            _facturenService = facturenService;
            _mapper = mapper;
            _logService = logService;

            NavigationService = Mvx.IoCProvider.Resolve<IMvxNavigationService>();
            // The command's enabled state comes from CanLoadMore and is re-raised after each
            // initialize and each cached switch.
            LoadMoreCommand = new MvxAsyncCommand(async () => await LoadMore(), CanLoadMore);

            // Registers Refresh with the dashboard, so a dashboard refresh also reloads this list.
            dashboardPresentation.RegisterRefreshTask(Refresh);
            OpenPostType = OpenPostType.Debiteuren;
            // The filter is looked up by the type's name, so OpenPostType must be set before this
            // lookup.
            OpenPostenFilter = _filterService.GetFilter<OpenPostenFilter>(OpenPostType.ToString());
        }

        protected override async Task<ServiceResult> InitializeTask()
        {
            var response = await _openPostenService.GetOpenPosten(OpenPostType, GetFilterRequest(), true);

            if (!response.Success)
            {
                return HandleServiceErrorResult(response);
            }

            ErrorMessage = null;
            // The whole list is replaced, not merged, so items from a previous type or filter
            // disappear.
            Observables.ReplaceWith(SortObservables(response.Result.Items));
            TotalOpenstaandBedrag = response.Result.Metadata?.TotalOpenstaandBedrag;
            LoadMoreCommand.RaiseCanExecuteChanged();
            // The OR means a flag never goes back to false here; once a type has loaded, it stays
            // marked until its filter is cleared.
            _crediteurenInitialized = _crediteurenInitialized || OpenPostType == OpenPostType.Crediteuren;
            _debiteurenInitialized = _debiteurenInitialized || OpenPostType == OpenPostType.Debiteuren;

            return ServiceResult.SuccessResult();
        }

        public override async Task<ServiceResult> LoadMore()
        {
            // Stops concurrent or pointless loads and still returns success, so callers treat the
            // call as a no-op rather than an error.
            if (Busy || !MoreDataAvailable)
            {
                _logService.Info(this, "LoadMore stopped, still busy or no more data available", nameof(LoadMore));
                return ServiceResult.SuccessResult();
            }

            try
            {
                LoadingMore = true;

                var response = await _openPostenService.LoadMoreOpenPosten(OpenPostType, GetFilterRequest(), true);

                if (!response.Success)
                {
                    return HandleServiceErrorResult(response);
                }

                ErrorMessage = null;
                // Each page is sorted on its own before being appended, so order holds within a
                // page but not across pages. For example, page one with dates 3 and 5 followed by
                // page two with dates 1 and 4 shows 3, 5, 1, 4.
                Observables.AddRange(SortObservables(response.Result.Items));
                // The total is overwritten with the latest page's metadata, and becomes null when
                // that page has no metadata.
                TotalOpenstaandBedrag = response.Result.Metadata?.TotalOpenstaandBedrag;

                return ServiceResult.SuccessResult();
            }
            finally
            {
                // Runs on the early error return and on exceptions as well, so LoadingMore cannot
                // stay true.
                LoadingMore = false;
            }
        }

        public override void CancelInitialize()
        {
            _openPostenService.CancelGetData(OpenPostType);
        }

        public override void CancelLoadMore()
        {
            _openPostenService.CancelLoadMore(OpenPostType);
        }

        public void SaveFilter(OpenPostenFilterForm filterForm)
        {
            if (filterForm == null)
            {
                throw new System.ArgumentNullException(nameof(filterForm));
            }

            // A form with every field empty counts as "no filter" and removes the stored one
            // rather than saving an empty filter.
            if (filterForm.AllFieldsEmptyOrDefault())
            {
                ClearFilter();
                return;
            }

            // Creates the filter only when none exists, so any existing filter object is updated
            // in place.
            OpenPostenFilter ??= new OpenPostenFilter();
            OpenPostenFilter.Per = filterForm.Per?.FormValue;
            OpenPostenFilter.Relatie = filterForm.Relatie?.FormValue as Models.Pickers.PickerItem;
            // Missing form values fall back to defaults: paid items excluded, sort by
            // MutatieDatum, ascending. The sort defaults also apply when the picker holds a
            // different item type, since the "as" cast then yields null.
            OpenPostenFilter.IncludePaid = filterForm.IncludePaid?.FormValue ?? false;
            OpenPostenFilter.SortBy = (filterForm.SortBy?.FormValue as Models.Pickers.EnumPickerItem<OpenPostenSortOptions>)?.EnumValue ?? OpenPostenSortOptions.MutatieDatum;
            OpenPostenFilter.SortDirection = (filterForm.SortDirection?.FormValue as Models.Pickers.ListSortDirectionPicker)?.ListSortDirection ?? ListSortDirection.Ascending;
            // Stored under the active type's name, the same key SwitchType and the constructor
            // read. Nothing is reloaded here.
            _filterService.StoreFilter(OpenPostenFilter, OpenPostType.ToString());
        }

        public void ClearFilter(bool clearAllFilters = false)
        {
            // With clearAllFilters, both types are cleared, including the one not on screen.
            if (clearAllFilters)
            {
                ClearFilter(OpenPostType.Crediteuren);
                ClearFilter(OpenPostType.Debiteuren);
                return;
            }

            ClearFilter(OpenPostType);
        }

        private void ClearFilter(OpenPostType type)
        {
            // The in-memory filter belongs to the active type, so it is dropped only when that
            // type is the one being cleared.
            if (OpenPostType == type)
            {
                OpenPostenFilter = null;
            }

            // The flag, stored data and visible list are reset only when the filter service
            // reports a successful removal. If that removal fails, they stay, even though the
            // active filter may already be null.
            if (_filterService.RemoveCurrentFilter<OpenPostenFilter>(type.ToString()).Success)
            {
                if (type == OpenPostType.Crediteuren)
                {
                    _crediteurenInitialized = false;
                }
                if (type == OpenPostType.Debiteuren)
                {
                    _debiteurenInitialized = false;
                }

                _openPostenService.ClearFromStorage(type);

                // The visible list and total are wiped only when the cleared type is the one on
                // screen.
                if (type == OpenPostType)
                {
                    Observables.Clear();
                    TotalOpenstaandBedrag = null;
                }
            }
        }

        public async Task SwitchType(OpenPostType type, bool delayed = false)
        {
            // Skips work when this type is already shown and loaded.
            if (IsInitialized && type == OpenPostType && IsTypeInitialized(OpenPostType))
            {
                return;
            }

            if (delayed)
            {
                // With delayed set, waits 50 ms before the Busy check below.
                await Task.Delay(50);
            }

            // A switch requested while busy is dropped, and the previous type stays active.
            if (Busy)
            {
                return;
            }

            OpenPostType = type;
            // The new type's filter is loaded before Initialize, so GetFilterRequest and
            // SortObservables use it.
            OpenPostenFilter = _filterService.GetFilter<OpenPostenFilter>(OpenPostType.ToString());
            ErrorMessage = null;

            // A type that has never loaded, or whose filter was cleared, goes to the service;
            // otherwise its stored data is reused without a request.
            if (!IsInitialized || !IsTypeInitialized(type))
            {
                await Initialize();
                return;
            }

            var openPostData = _openPostenService.GetOpenPostenFromStorage(type);
            // Stored data is re-sorted with the current filter before it is shown.
            Observables.ReplaceWith(SortObservables(openPostData.Items));
            TotalOpenstaandBedrag = openPostData.Metadata?.TotalOpenstaandBedrag;
            LoadMoreCommand.RaiseCanExecuteChanged();
            RaiseRefreshRelatedProperties();
        }

        /// <summary>
        /// Any value other than Debiteuren reads the creditors flag.
        /// </summary>
        private bool IsTypeInitialized(OpenPostType type)
        {
            if (type == OpenPostType.Debiteuren)
            {
                return _debiteurenInitialized;
            }

            return _crediteurenInitialized;
        }

        public async Task<ServiceResult> GetSelectedOpenPostBijlagen()
        {
            // Without view permission on the digital archive, it returns success without fetching,
            // so callers cannot tell that nothing was loaded.
            if (!PermissionChecker.HasPermission(PermissionKey.DigitaalArchief, PermissionType.View))
            {
                return ServiceResult.SuccessResult();
            }

            if (SelectedObservable == null)
            {
                return new ServiceResult { Error = ServiceErrorType.Generic, ErrorMessage = "Geen open post geselecteerd" };
            }

            var openPostBijlageResult = await _openPostenService.GetOpenPostBijlage(SelectedObservable.MutatieNummer);

            if (!openPostBijlageResult.Success)
            {
                _logService.Error(this, openPostBijlageResult.ToString(), null, nameof(GetSelectedOpenPostBijlagen));
                return openPostBijlageResult;
            }

            // Maps onto the existing selected object, so the list item itself gains the attachment
            // data.
            _mapper.Map(openPostBijlageResult.Result, SelectedObservable);
            return ServiceResult.SuccessResult();
        }

        public async Task<ServiceResult> GetSelectedOpenPostDetails()
        {
            if (SelectedObservable == null)
            {
                return new ServiceResult { Error = ServiceErrorType.Generic, ErrorMessage = "Geen open post geselecteerd" };
            }

            // Details are looked up by relation id and invoice number, unlike attachments, which
            // use MutatieNummer.
            var openPostDetailResult = await _openPostenService.GetOpenPostDetails(SelectedObservable.RelatieId, SelectedObservable.MutatieFactuurNummer);

            if (!openPostDetailResult.Success)
            {
                _logService.Error(this, openPostDetailResult.ToString(), null, nameof(GetSelectedOpenPostDetails));
                return openPostDetailResult;
            }

            _mapper.Map(openPostDetailResult.Result, SelectedObservable);
            return ServiceResult.SuccessResult();
        }

        public async Task<ServiceResult> OpenAttachment(Models.File file)
        {
            var parameter = new FileViewModel.Parameter { File = file, ShowHerkenIcon = false };
            await NavigationService.Navigate<FileViewModel, FileViewModel.Parameter>(parameter);
            return ServiceResult.SuccessResult();
        }

        public async Task OpenPdf(OpenPost openPost)
        {
            // Does nothing for creditor items or when the user lacks invoice view permission.
            if (openPost.OpenPostType == OpenPostType.Crediteuren || !PermissionChecker.HasPermission(PermissionKey.Facturen, PermissionType.View))
            {
                return;
            }

            try
            {
                // The loading indicator shown here is hidden in finally on every path, including
                // the failed download.
                await UserDialogs.ShowDefaultLoading();
                var factuurResult = await _facturenService.DownloadFactuur(openPost.FactuurId);

                if (!factuurResult.Success)
                {
                    // The handler's result is discarded; the method simply returns without
                    // navigating.
                    HandleServiceErrorResult(factuurResult);
                    return;
                }

                var parameter = new PdfPreviewViewModel.Parameter
                {
                    DisplayName = openPost.MutatieFactuurNummer,
                    FullPath = factuurResult.Result
                };
                await NavigationService.Navigate<PdfPreviewViewModel, PdfPreviewViewModel.Parameter>(parameter);
            }
            finally
            {
                UserDialogs.HideLoading();
            }
        }

        /// <summary>
        /// Orders by the filter's chosen field and direction. With no filter, or an unrecognised
        /// SortBy, it orders by MutatieDatum ascending.
        /// </summary>
        private System.Collections.Generic.IEnumerable<OpenPost> SortObservables(System.Collections.Generic.IEnumerable<OpenPost> openPosten)
        {
            if (OpenPostenFilter == null)
            {
                return openPosten.OrderBy(x => x.MutatieDatum);
            }

            return OpenPostenFilter.SortBy switch
            {
                OpenPostenSortOptions.MutatieDatum => openPosten.OrderBy(x => x.MutatieDatum, OpenPostenFilter.SortDirection),
                OpenPostenSortOptions.Factuurnummer => openPosten.OrderBy(x => x.MutatieFactuurNummer, OpenPostenFilter.SortDirection),
                OpenPostenSortOptions.OpenstaandBedrag => openPosten.OrderBy(x => x.OpenstaandBedrag, OpenPostenFilter.SortDirection),
                OpenPostenSortOptions.Relatie => openPosten.OrderBy(x => x.Bedrijf, OpenPostenFilter.SortDirection),
                OpenPostenSortOptions.Vervaldatum => openPosten.OrderBy(x => x.Vervaldatum, OpenPostenFilter.SortDirection),
                _ => openPosten.OrderBy(x => x.MutatieDatum)
            };
        }

        private bool CanLoadMore()
        {
            // Needs a non-empty list, so an empty first page keeps the command disabled even if
            // the service reports more data.
            return !Busy && IsInitialized && Observables?.Count > 0 && MoreDataAvailable;
        }

        private OpenPostenListRequestDto GetFilterRequest()
        {
            // Without a filter the service receives a null request.
            if (OpenPostenFilter == null)
            {
                return null;
            }

            return _mapper.Map<OpenPostenListRequestDto>(OpenPostenFilter);
        }
    }
}
