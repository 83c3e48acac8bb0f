/*
 * Offers a searchable list of open items of one type, debtors or creditors, for picking an item,
 * driven by SearchTerm instead of stored filters. Each request is built from the search term with
 * fixed filter values, and every page is sorted by MutatieDatum ascending. Per-type flags record
 * which types have loaded: SwitchType calls Refresh for a type already loaded and Initialize
 * otherwise. ClearPresentation empties the list and resets those flags so the next load fetches
 * again.
 */
using AutoMapper;
using SOLTALIX.App.Core.Logging.Interfaces;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Core.Models.Filters;
using SOLTALIX.App.Core.Presentation.BaseTypes;
using SOLTALIX.App.Core.Presentation.Interfaces;
using SOLTALIX.App.Core.Services.BaseTypes;
using SOLTALIX.App.Core.Services.Interfaces;
using SOLTALIX.App.Dto;
using MvvmCross.Commands;
using System.Linq;
using System.Threading.Tasks;

namespace SOLTALIX.App.Core.Presentation.OpenPosten
{
    public class OpenPostenSelectionPresentation : ListPresentationBase<Models.OpenPost>, IOpenPostenSelectionPresentation
    {
        private readonly IOpenPostenService _openPostenService;
        private readonly IMapper _mapper;
        private readonly ILogService _logService;
        private OpenPostenFilter _openPostenFilter;
        private string _searchTerm;
        /// <summary>
        /// Same per-type loaded flags as the main list; here ClearPresentation resets them.
        /// </summary>
        private bool _crediteurenInitialized;
        private bool _debiteurenInitialized;

        private bool CanLoadMore()
        {
            return !Busy && IsInitialized && Observables?.Count > 0 && MoreDataAvailable;
        }

        protected override PermissionKey PermissionKey => PermissionKey.OpenPosten;
        public override bool MoreDataAvailable => _openPostenService.MoreOpenPostenAvailable(OpenPostType);
        public override string CollectionMessage => GetCollectionMessage("open posten");

        public OpenPostType OpenPostType { get; private set; }
        public IMvxAsyncCommand LoadMoreCommand { get; private set; }
        public OpenPostenFilter OpenPostenFilter { get => _openPostenFilter; set => SetProperty(ref _openPostenFilter, value); }
        public string SearchTerm { get => _searchTerm; set => SetProperty(ref _searchTerm, value); }

        public OpenPostenSelectionPresentation(IUserService userService, IOpenPostenService openPostenService,
            IMapper mapper) : base(userService)
        {
            _openPostenService = openPostenService;
            _mapper = mapper;

            LoadMoreCommand = new MvxAsyncCommand(async () => await LoadMore(), CanLoadMore);
            // Starts on debtors; unlike the main list, no stored filter is read.
            OpenPostType = OpenPostType.Debiteuren;
        }

        protected override async Task<ServiceResult> InitializeTask()
        {
            // Passes false as the third argument, where the main list passes true.
            var response = await _openPostenService.GetOpenPosten(OpenPostType, GetFilterRequest(), false);

            if (!response.Success)
            {
                return HandleServiceErrorResult(response);
            }

            ErrorMessage = null;
            // Always sorted by date ascending, whatever SearchTerm holds.
            Observables.ReplaceWith(response.Result.Items.OrderBy(x => x.MutatieDatum));
            // Once set, these flags stay true until ClearPresentation.
            _crediteurenInitialized = _crediteurenInitialized || OpenPostType == OpenPostType.Crediteuren;
            _debiteurenInitialized = _debiteurenInitialized || OpenPostType == OpenPostType.Debiteuren;
            LoadMoreCommand.RaiseCanExecuteChanged();
            return ServiceResult.SuccessResult();
        }

        public override async Task<ServiceResult> LoadMore()
        {
            if (Busy || !MoreDataAvailable)
            {
                _logService?.Info(this, "LoadMore stopped, still busy or no more data available", nameof(LoadMore));
                return ServiceResult.SuccessResult();
            }

            try
            {
                LoadingMore = true;

                var response = await _openPostenService.LoadMoreOpenPosten(OpenPostType, GetFilterRequest(), false);

                if (!response.Success)
                {
                    return HandleServiceErrorResult(response);
                }

                ErrorMessage = null;
                // Each page is sorted separately and appended, so dates can go backwards at page
                // boundaries.
                Observables.AddRange(response.Result.Items.OrderBy(x => x.MutatieDatum));
                return ServiceResult.SuccessResult();
            }
            finally
            {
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

        public async Task SwitchType(OpenPostType type)
        {
            // Unlike the main list, this check does not consult the per-type flag.
            if (IsInitialized && type == OpenPostType)
            {
                return;
            }

            // Always waits 100 ms before checking Busy; if still busy, the switch is dropped.
            await Task.Delay(100);

            if (Busy)
            {
                return;
            }

            OpenPostType = type;
            ErrorMessage = null;

            // A type that has loaded before is reloaded through Refresh instead of being read from
            // storage.
            if (IsTypeInitialized(type))
            {
                await Refresh();
            }
            else
            {
                await Initialize();
            }

            RaiseRefreshRelatedProperties();
        }

        /// <summary>
        /// OpenPostType and SearchTerm are kept, so the next load uses the same type and search.
        /// </summary>
        public void ClearPresentation()
        {
            Observables.Clear();
            IsInitialized = false;
            _debiteurenInitialized = false;
            _crediteurenInitialized = false;
        }

        private bool IsTypeInitialized(OpenPostType type)
        {
            if (type == OpenPostType.Debiteuren)
            {
                return _debiteurenInitialized;
            }

            return _crediteurenInitialized;
        }

        private OpenPostenListRequestDto GetFilterRequest()
        {
            // Only a null term skips the request body; any other value, even empty, builds one.
            if (SearchTerm == null)
            {
                return null;
            }

            // Fixed values: unpaid only, MutatieDatum ascending, mapped the same way as the main
            // list's filter.
            var filter = new OpenPostenFilter
            {
                IncludePaid = false,
                SortBy = OpenPostenSortOptions.MutatieDatum,
                SortDirection = System.ComponentModel.ListSortDirection.Ascending
            };

            var request = _mapper.Map<OpenPostenListRequestDto>(filter);
            // Set after mapping, because the filter has no search term to map from.
            request.SearchTerm = SearchTerm;
            return request;
        }
    }
}
