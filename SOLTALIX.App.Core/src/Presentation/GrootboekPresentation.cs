/*
 * Loads and shows a paged list of GrootboekOverzichtRegel rows for one selected id and period,
 * fetched through IGrootboekService. SetSelectedGrootboek and SetSelectedPeriod store the
 * selection, and RequestDto builds every service request from it, so both should be set before
 * initializing. InitializeTask replaces the list with the first page, and LoadMore appends further
 * pages. After either, the opening-balance row is appended once the service reports no more data,
 * and Saldo takes the result's value.
 */
using System.Threading.Tasks;
using AutoMapper;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Core.Models.Filters;
using SOLTALIX.App.Core.Presentation.BaseTypes;
using SOLTALIX.App.Core.Presentation.Interfaces;
using SOLTALIX.App.Core.Services.BaseTypes;
using SOLTALIX.App.Core.Services.Interfaces;
using SOLTALIX.App.Dto;
using MvvmCross.ViewModels;

namespace SOLTALIX.App.Core.Presentation
{
    public class GrootboekPresentation : ListPresentationBase<GrootboekOverzichtRegel>, IGrootboekPresentation
    {
        private readonly IGrootboekService _grootboekService;
        private readonly IMapper _mapper;
        private int _selectedGrootboekId;
        private Period _selectedPeriod;
        private double _saldo;

        protected override PermissionKey PermissionKey => PermissionKey.Grootboek;

        public GrootboekPresentation(
            IGrootboekService grootboekService,
            IMapper mapper,
            IUserService userService) : base(userService)
        {
            _grootboekService = grootboekService;
            _mapper = mapper;
        }

        /// <summary>
        /// A new request is built on each read, so the answer follows the current id and period.
        /// </summary>
        public override bool MoreDataAvailable => _grootboekService.MoreDataAvailable(RequestDto());
        public bool CanLoadMore => IsInitialized && !Busy && MoreDataAvailable;
        public override string CollectionMessage => GetCollectionMessage("mutaties");

        public double Saldo
        {
            get => _saldo;
            set => SetProperty(ref _saldo, value);
        }

        protected override async Task<ServiceResult> InitializeTask()
        {
            var grootboekResult = await _grootboekService.GetData(RequestDto());
            if (!grootboekResult.Success)
                return HandleServiceErrorResult(grootboekResult);

            // Replaces the collection instead of adding to it, so rows from an earlier load are
            // dropped.
            Observables = new MvxObservableCollection<GrootboekOverzichtRegel>(grootboekResult.Result.Items);
            AddOpeningsSaldoIfNeeded(grootboekResult.Result);
            Saldo = grootboekResult.Result.Saldo;

            // Raised after the rows and any opening row are in place.
            await RaisePropertyChanged(nameof(NoItems));

            IsInitialized = true;

            return ServiceResult.SuccessResult();
        }

        public override async Task<ServiceResult> LoadMore()
        {
            // Returns success, not an error, so callers see an ignored request as a harmless
            // no-op.
            if (Busy || !MoreDataAvailable)
            {
                LogService.Info(this, $"LoadMore stopped, Busy: {Busy}, MoreDataAvailable: {MoreDataAvailable}");
                return ServiceResult.SuccessResult();
            }

            try
            {
                // LoadingMore is reset in finally, so an error result or exception never leaves it
                // set.
                LoadingMore = true;
                var grootboekResult = await _grootboekService.LoadMoreData(RequestDto());
                if (!grootboekResult.Success)
                    return HandleServiceErrorResult(grootboekResult);

                Observables.AddRange(grootboekResult.Result.Items);
                // Called after the page is appended, so the opening row lands after the last
                // mutation.
                AddOpeningsSaldoIfNeeded(grootboekResult.Result);
                // Overwritten with the latest page's value, not added up.
                Saldo = grootboekResult.Result.Saldo;

                return ServiceResult.SuccessResult();
            }
            finally
            {
                LoadingMore = false;
            }
        }

        public override void CancelInitialize()
        {
            _grootboekService.CancelGetData();
        }

        public override void CancelLoadMore()
        {
            _grootboekService.CancelLoadMore();
        }

        public void SetSelectedGrootboek(int grootboekId)
        {
            _selectedGrootboekId = grootboekId;
            // Rows and error are cleared for a new id; a period change clears neither.
            Observables.Clear();
            ErrorMessage = null;
        }

        public void SetSelectedPeriod(Period period)
        {
            _selectedPeriod = period;
        }

        private void AddOpeningsSaldoIfNeeded(GrootboekOverzicht overzicht)
        {
            // If the first page is also the last, the row is added during initialization, and
            // LoadMore then stops at its guard, so it is not added again.
            if (!MoreDataAvailable && overzicht.OpeningsSaldoRegel != null)
            {
                Observables.Add(overzicht.OpeningsSaldoRegel);
            }
        }

        private GrootboekOverzichtListRequestDto RequestDto()
        {
            return new GrootboekOverzichtListRequestDto
            {
                GrootboekId = _selectedGrootboekId,
                Period = _mapper.Map<PeriodDto>(_selectedPeriod)
            };
        }
    }
}
