/*
 * Presents a sorted, pageable list of mutaties for MvvmCross views and works out their VAT totals.
 * Every fetch (initial load, LoadMore, ReloadAllPages) builds its request from the current
 * MutatieFilter and SearchTerm through GetFilterRequest, and SortObservables reorders every result
 * the same way before it reaches Observables. The filter is loaded from IFilterService at
 * construction; SaveFilter and ClearFilter write to it or remove it, so later fetches and sorts
 * follow the new state. NewMutatie sends the user to one of four form view models, each given a
 * callback that shows a snackbar. GetMutatieTotaalRegels and CalculateBtwCode work on the lines of
 * one mutatie to fill VAT amounts and build the rows of the totals table.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using SOLTALIX.App.Core.ZaldelixPermissions;
using SOLTALIX.App.Core.Extensions;
using SOLTALIX.App.Core.Forms.Mutaties;
using SOLTALIX.App.Core.Logging.Interfaces;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Core.Models.Filters;
using SOLTALIX.App.Core.Models.Pickers;
using SOLTALIX.App.Core.Presentation.BaseTypes;
using SOLTALIX.App.Core.Presentation.Interfaces;
using SOLTALIX.App.Core.Services.BaseTypes;
using SOLTALIX.App.Core.Services.Interfaces;
using SOLTALIX.App.Core.TextProviders;
using SOLTALIX.App.Core.ViewModels.Mutaties;
using SOLTALIX.App.Core.Wrappers.Interfaces;
using SOLTALIX.App.Dto;
using MvvmCross;
using MvvmCross.Localization;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;

namespace SOLTALIX.App.Core.Presentation
{
    public class MutatiePresentation : ListPresentationBase<Mutatie>, IMutatiePresentation
    {
        /// <summary>
        /// Paging state lives in this service: MoreDataAvailable forwards to it, and LoadMore and
        /// ReloadAllPages ask it for pages.
        /// </summary>
        private readonly IMutatiesService _mutatieService;
        private readonly IFilterService _filterService;
        private readonly ISnackbar _snackbar;
        private readonly ILogService _logService;
        private readonly IMapper _mapper;
        private readonly IUserService _userService;
        private readonly IBtwCodesService _btwCodesService;
        private string _searchTerm;

        protected override PermissionKey PermissionKey => PermissionKey.Mutaties;
        public override bool MoreDataAvailable => _mutatieService.MoreDataAvailable();

        public override string CollectionMessage => GetCollectionMessage("mutaties");

        public IMvxLanguageBinder TextSource => new EbLanguageBinder("SOLTALIX.App", "Mutaties");

        /// <summary>
        /// Reset from the logged-in user's current administratie on every GetMutatieTotaalRegels
        /// call, before the null or empty check.
        /// </summary>
        private bool _btwPlichtig;
        /// <summary>
        /// Null means no filter is active: SortObservables then sorts by MutatieNummer descending,
        /// and GetFilterRequest sends a default descending filter.
        /// </summary>
        MutatieFilter _mutatieFilter;

        public MutatieFilter MutatieFilter
        {
            get => _mutatieFilter;
            set => SetProperty(ref _mutatieFilter, value);
        }

        public string SearchTerm
        {
            get => _searchTerm;
            set => SetProperty(ref _searchTerm, value);
        }

        public MutatiePresentation(
            IUserService userService,
            IMutatiesService mutatieService,
            ILogService logService,
            IFilterService filterService,
            ISnackbar snackbar,
            IMapper mapper,
            IBtwCodesService btwCodesService) : base(userService)
        {
            _mutatieService = mutatieService;
            _logService = logService;
            _filterService = filterService;
            _snackbar = snackbar;
            _mapper = mapper;
            _userService = userService;
            _btwCodesService = btwCodesService;

            // Reads whatever filter IFilterService holds for MutatieFilter, so the first fetch
            // already uses it.
            MutatieFilter = _filterService.GetFilter<MutatieFilter>();
        }

        protected override async Task<ServiceResult> InitializeTask()
        {
            // The result is sorted on the client as well, so the list order follows MutatieFilter
            // even where the service returns another order.
            var result = await _mutatieService.GetData(GetFilterRequest());

            if (result.Success == true)
            {
                Observables = new MvxObservableCollection<Mutatie>(SortObservables(result.Result));
                return ServiceResult.SuccessResult();
            }

            HandleServiceErrorResult(result);
            return result;
        }

        public override async Task<ServiceResult> LoadMore()
        {
            // A blocked call returns success instead of an error, so callers such as scroll
            // triggers can call this again without showing a failure.
            if (Busy == true || MoreDataAvailable == false)
            {
                _logService.Info(this, $"LoadMore stopped, Busy: {Busy}, MoreDataAvailable: {MoreDataAvailable}");
                return ServiceResult.SuccessResult();
            }

            try
            {
                // LoadingMore is set before the await and cleared in finally, so it drops back to
                // false even when the fetch throws.
                LoadingMore = true;
                var result = await _mutatieService.LoadMoreData(GetFilterRequest());

                if (result.Success == true)
                {
                    // Only the new page is sorted before being appended, so the whole list is not
                    // re-sorted across page boundaries.
                    Observables.AddRange(SortObservables(result.Result));

                    return ServiceResult.SuccessResult();
                }

                return HandleServiceErrorResult(result);
            }
            finally
            {
                LoadingMore = false;
            }
        }
        public void SaveFilter(MutatiesFilterForm filter)
        {
            if (filter is null)
            {
                throw new ArgumentNullException(nameof(filter));
            }

            // A form with no values clears the filter rather than storing an empty one; sorting
            // then goes back to MutatieNummer descending.
            if (filter.AllFieldsEmptyOrDefault())
            {
                ClearFilter();
                return;
            }

            MutatieFilter ??= new MutatieFilter();

           MutatieFilter.Period = filter.Period.FormValue;
           MutatieFilter.MutatieNummerVan = filter.MutatieNummerVan.FormValue;
           MutatieFilter.MutatieNummerTot = filter.MutatieNummerTot.FormValue;
           MutatieFilter.BedragVan = filter.BedragVan.FormValue;
           MutatieFilter.BedragTot = filter.BedragTot.FormValue;
           // SoortBoeking and SortBy may be null, and a picker item of another type gives null as
           // well through the as casts.
           MutatieFilter.Soort = (filter.SoortBoeking?.FormValue as EnumPickerItem<MutatieSoort>)?.EnumValue;
           MutatieFilter.Relatie = filter.Relatie.FormValue as PickerItem;
           MutatieFilter.BtwCode = filter.BtwCode?.FormValue?.Id;
           MutatieFilter.FactuurNummer = filter.FactuurNummer.FormValue;
           MutatieFilter.Omschrijving = filter.Omschrijving.FormValue;
           MutatieFilter.Boekstuk = filter.Boekstuk.FormValue;
           // With no sort choice the filter sorts by Datum, and with no direction it sorts
           // Descending.
           MutatieFilter.SortBy = (filter.SortBy?.FormValue as EnumPickerItem<MutatieSortOptions>)?.EnumValue ?? MutatieSortOptions.Datum;
           MutatieFilter.SortDirection = (filter.SortDirection.FormValue as ListSortDirectionPicker)?.ListSortDirection ?? ListSortDirection.Descending;

            // Stores the updated filter, which the constructor reads back the next time this
            // presentation is built.
            _filterService.StoreFilter(MutatieFilter);
        }

        public void ClearFilter()
        {
            MutatieFilter = null;
            _filterService.RemoveCurrentFilter<MutatieFilter>();
        }

        public async Task<ServiceResult<Mutatie>> Create(Mutatie mutatie)
        {
            // Checked before any service call, so a user without create rights gets a
            // PermissionException and nothing is sent.
            if (CanCreate == false)
            {
                throw PermissionException.NotGranted(PermissionType.Create);
            }

            var result = await _mutatieService.Create(mutatie);
            if (result.Success == false)
            {
                _logService.Error(this, result.ToString());
                return result;
            }

            // When the list is loaded, all pages are fetched again so the new mutatie shows in
            // sorted position, and ScrollToObject points at it by Id; FirstOrDefault leaves it
            // null if the reload did not return it.
            if (IsInitialized)
            {
                await ReloadAllPages();

                ScrollToObject = this.Observables.FirstOrDefault(u => u.Id == result.Result.Id);
            }
            else
            {
                // When the list was never initialized, it is filled from the service's local
                // storage rather than by a server call.
                await UpdateCollection();

                RaiseListModifiedChanged();
            }

            return ServiceResult.SuccessResult(result.Result);
        }

        public override async Task<ServiceResult> ReloadAllPages()
        {
            // Skipped while Busy, and this also happens when Create calls it; Create then still
            // looks up ScrollToObject in the old list.
            if (Busy == true)
            {
                _logService.Info(this, $"ReloadAllPages stopped, Busy: {Busy}");
                return ServiceResult.SuccessResult();
            }

            try
            {
                Refreshing = true;
                var result = await _mutatieService.ReloadAllPages(GetFilterRequest());

                if (result.Success == true)
                {
                    // The collection is replaced rather than changed, so bindings see a new
                    // Observables; NoItems is raised apart from it.
                    Observables = new MvxObservableCollection<Mutatie>(SortObservables(result.Result));

                    await RaisePropertyChanged(nameof(NoItems));

                    DidReloadList = true;
                    return ServiceResult.SuccessResult();
                }

                return HandleServiceErrorResult(result);
            }
            finally
            {
                Refreshing = false;
            }
        }

        public Task NewMutatie(MutatieSoort soort)
        {
            // Maps each MutatieSoort to its form: both Factuur kinds share one form, both payment
            // kinds another, and both Geld kinds a third, each told which soort it is. Any other
            // value throws NotImplementedException.
            switch (soort)
            {
                case MutatieSoort.Memoriaal:
                    return NavigateToMemoriaal();
                case MutatieSoort.FactuurOntvangen:
                case MutatieSoort.FactuurVerstuurd:
                    return NavigateFactuurMutatie(soort);
                case MutatieSoort.FactuurbetalingOntvangen:
                case MutatieSoort.FactuurbetalingVerstuurd:
                    return NavigateFactuurBetalingOntvangenMutatie(soort);
                case MutatieSoort.GeldOntvangen:
                case MutatieSoort.GeldUitgegeven:
                    return NavigateGeldMutatie(soort);
                default:
                    throw new NotImplementedException($"{soort} not yet implemented");
            }
        }

        private Task NavigateToMemoriaal()
        {
            var parameter = new MutatieMemoriaalFormViewModel.Parameter
            {
               OnCompletionAction = (createdMutatie) =>
               {
                    if (createdMutatie is null)
                    {
                        return;
                    }

                     _snackbar.ShowSnackbar(TextSource.GetText("Added"), SnackbarDuration.Long);
                },
               Soort = MutatieSoort.Memoriaal
            };

            // The navigation service is resolved from the MvvmCross IoC container on each call
            // instead of being injected.
            return Mvx.IoCProvider.Resolve<IMvxNavigationService>()
                .Navigate<MutatieMemoriaalFormViewModel, MutatieMemoriaalFormViewModel.Parameter>(parameter);
        }

        private Task NavigateFactuurMutatie(MutatieSoort soort)
        {
            var parameter = new MutatieFactuurFormViewModel.Parameter
            {
               OnCompletionAction = (createdMutatie) =>
               {
                    if (createdMutatie is null)
                    {
                        return;
                    }

                     _snackbar.ShowSnackbar(TextSource.GetText("Added"), SnackbarDuration.Long);
                },
               Soort = soort
            };

            return Mvx.IoCProvider.Resolve<IMvxNavigationService>()
                .Navigate<MutatieFactuurFormViewModel, MutatieFactuurFormViewModel.Parameter>(parameter);
        }

        private Task NavigateFactuurBetalingOntvangenMutatie(MutatieSoort soort)
        {
            var parameter = new MutatieFactuurBetalingFormViewModel.Parameter
            {
               OnCompletionAction = (createdMutatie) =>
               {
                    if (createdMutatie is null)
                    {
                        return;
                    }

                     _snackbar.ShowSnackbar(TextSource.GetText("Added"), SnackbarDuration.Long);
                },
               Soort = soort
            };

            return Mvx.IoCProvider.Resolve<IMvxNavigationService>()
                .Navigate<MutatieFactuurBetalingFormViewModel, MutatieFactuurBetalingFormViewModel.Parameter>(parameter);
        }

        private Task NavigateGeldMutatie(MutatieSoort soort)
        {
            var parameter = new MutatieGeldFormViewModel.Parameter
            {
               OnCompletionAction = (createdMutatie) =>
               {
                    if (createdMutatie is null)
                    {
                        return;
                    }

                    _snackbar.ShowSnackbar(TextSource.GetText("Added"), SnackbarDuration.Long);
                },
               Soort = soort
            };

            return Mvx.IoCProvider.Resolve<IMvxNavigationService>()
                .Navigate<MutatieGeldFormViewModel, MutatieGeldFormViewModel.Parameter>(parameter);
        }

        private async Task UpdateCollection()
        {
            // Reads what the service already holds locally, with no await; on failure the list is
            // left as it is and nothing is logged.
            var result = _mutatieService.GetDataFromStorage();

            if (result.Success == true)
            {
                // ReplaceWith keeps the same collection instance, unlike ReloadAllPages, which
                // assigns a new one.
                Observables.ReplaceWith(SortObservables(result.Result));

                await RaisePropertyChanged(nameof(NoItems));
            }
        }

        /// <summary>
        /// For Memoriaal, or when amounts include VAT, the total is the plain sum of Bedrag;
        /// otherwise each line adds its Btw. Example: lines of 100 and 50 with Btw 21 and 10.5,
        /// exclusive, total 181.5; with inclusive amounts of 121 and 60.5 the total is 181.5 from
        /// Bedrag alone.
        /// </summary>
        public double GetMutatieTotal(IList<MutatieRegel> mutatieRegels, MutatieSoort mutatieSoort, bool isInclusiefBtw)
        {
            if (mutatieSoort == MutatieSoort.Memoriaal || isInclusiefBtw)
            {
                return mutatieRegels.Sum(r => r.Bedrag);
            }
            else
            {
                return mutatieRegels.Sum(r => r.Bedrag + r.Btw);
            }
        }

        private async Task RaiseListModifiedChanged()
        {
            await RaisePropertyChanged(nameof(NoItems));
            await RaisePropertyChanged(nameof(CollectionMessage));
            await RaisePropertyChanged(nameof(ShowCollectionMessage));
        }

        /// <summary>
        /// Sorts by the chosen key in the filter's direction and breaks ties by MutatieNummer
        /// descending, so mutaties with the same date or amount keep a fixed order.
        /// </summary>
        private IEnumerable<Mutatie> SortObservables(IEnumerable<Mutatie> mutaties)
        {
            if (MutatieFilter is null)
            {
                return mutaties.OrderByDescending(x => x.MutatieNummer);
            }

            return MutatieFilter.SortBy switch
            {
                MutatieSortOptions.Datum => mutaties.OrderBy(x => x.Datum, MutatieFilter.SortDirection).ThenByDescending(x => x.MutatieNummer),
                MutatieSortOptions.FactuurNummer => mutaties.OrderBy(x => x.FactuurNummer, MutatieFilter.SortDirection).ThenByDescending(x => x.MutatieNummer),
                MutatieSortOptions.Bedrag => mutaties.OrderBy(x => x.Bedrag, MutatieFilter.SortDirection).ThenByDescending(x => x.MutatieNummer),
                _ => mutaties.OrderByDescending(x => x.MutatieNummer),
            };
        }

        private MutatieFilterRequestDto GetFilterRequest()
        {
            // The self-assignment on the next line leaves SortDirection as it is; the default
            // filter built here is not stored in MutatieFilter.
            MutatieFilter filter = MutatieFilter ?? new MutatieFilter() { SortDirection = ListSortDirection.Descending };
            filter.SortDirection = filter.SortDirection;

            var filterRequest = _mapper.Map<MutatieFilterRequestDto>(filter);
            // A blank or whitespace-only search term is sent as null.
            filterRequest.SearchTerm = string.IsNullOrWhiteSpace(SearchTerm) ? null : SearchTerm;
            return filterRequest; 
        }

        /// <summary>
        /// Builds the rows of the totals table. For a VAT-liable administratie there is one row per
        /// BtwCodeDisplayName, adding up Btw and Bedrag, with an excl-VAT row inserted first; a
        /// bold localized total row always comes last. Example with two exclusive lines of 100 and
        /// 50 under one code at 21%: group row Btw 31.5 and BedragExclusief 150, excl row 150,
        /// total 181.5. Null or empty input returns null, not an empty list.
        /// </summary>
        public IList<MutatieTotalsPerBtwCode> GetMutatieTotaalRegels(IList<MutatieRegel> regels, bool inclusiefBtw, MutatieSoort soort)
        {
            _btwPlichtig = _userService.LoggedInUser.CurrentAdministratie.IsBtwPlichtig;

            if (regels == null || regels.Count == 0)
            {
                return null;
            }

            List<MutatieTotalsPerBtwCode> totalsList = new();

            if (_btwPlichtig)
            {
                foreach (var regel in regels)
                {
                    // Lines are grouped by display text, not by code, so two codes with the same
                    // display name share a row.
                    var existing = totalsList.FirstOrDefault(x => x.BtwCodeDisplayName == regel.BtwCodeDisplayName);
                    if (existing != null)
                    {
                        existing.BtwBedrag += regel.Btw;
                        existing.BedragExclusief += regel.Bedrag;
                    }
                    else
                    {
                        totalsList.Add(new MutatieTotalsPerBtwCode { BtwCodeDisplayName = regel.BtwCodeDisplayName, BtwBedrag = regel.Btw, BedragExclusief = regel.Bedrag });
                    }
                }

                // The excl-VAT sum is stored in the BtwBedrag field of this row, the same field
                // the total row below uses for its amount.
                totalsList.Insert(0, new MutatieTotalsPerBtwCode { BtwCodeDisplayName = "Totaal excl btw", BtwBedrag = CalculateTotaalExclRow(regels, inclusiefBtw)});
            }

            totalsList.Add(new MutatieTotalsPerBtwCode { BtwCodeDisplayName = TextSource.GetText("Total"), BtwBedrag = GetMutatieTotal(regels, soort, inclusiefBtw), UseBoldText = true });

            return totalsList;
        }

        /// <summary>
        /// Fills Btw on each line in place from the percentage of its code in the purchase or sales
        /// code list, chosen by btwCodeType.
        /// </summary>
        public async Task CalculateBtwCode(IList<MutatieRegel> regels, BtwCodeType btwCodeType, bool inclusiefBtw)
        {
            IList<BtwCode> BtwCodeList;
            if (btwCodeType == BtwCodeType.Inkoop)
            {
                // Only Result is read and Success is not checked here. A failed fetch that leaves
                // Result null is logged below and no VAT is calculated.
                BtwCodeList = (await _btwCodesService.GetInkoopBtwCodes()).Result;
            }
            else
            {
                BtwCodeList = (await _btwCodesService.GetVerkoopBtwCodes()).Result;
            }

            if (BtwCodeList is null)
            {
                _logService.Error(this, $"CalculateBtwCode stopped, btw codes could not be loaded for {btwCodeType}");
                return;
            }

            foreach (var regel in regels)
            {
                //Check eerst voor res = "*afw" hieruit blijkt dat de btw waarde handmatig ingevuld is. dan neem je dat bedrag
                if (!regel.BtwCode.Contains("AFW") && !regel.BtwCode.Contains("GEEN"))
                {
                    // A code not found in the list counts as 0%, which sets Btw to 0.
                    double BtwPercentage = BtwCodeList.FirstOrDefault(x => x.Code == regel.BtwCode)?.Percentage ?? 0;
                    if (inclusiefBtw)
                    {
                        // Takes the VAT share out of a VAT-inclusive amount. Example: Bedrag 121
                        // at 21% gives 121 / 121 * 21 = 21.
                        regel.Btw = regel.Bedrag / (100 + BtwPercentage) * BtwPercentage;
                    }
                    else
                    {
                        // Adds VAT on top of a VAT-exclusive amount. Example: Bedrag 100 at 21%
                        // gives 100 / 100 * 21 = 21.
                        regel.Btw = regel.Bedrag / 100 * BtwPercentage;
                    }
                }
            }
        }

        /// <summary>
        /// Gives the excl-VAT total for the first row of GetMutatieTotaalRegels: inclusive amounts
        /// have their Btw taken off, and exclusive ones are summed as they are. Example: inclusive
        /// 121 with Btw 21 gives 100.
        /// </summary>
        private double CalculateTotaalExclRow(IList<MutatieRegel> mutatieRegels, bool isInclusiefBtw)
        {
            if (isInclusiefBtw)
            {
                return mutatieRegels.Sum(r => r.Bedrag - r.Btw);
            }
            else
            {
                return mutatieRegels.Sum(r => r.Bedrag);
            }
        }
    }
}
