/*
 * Presents the list of hour entries (Uur) for the screen: it loads, pages, reloads, sorts, groups,
 * filters and deletes entries through IUrenService and keeps the hour and kilometre totals beside
 * them. Each load path fetches data with the current UrenFilter mapped to a request DTO, sorts the
 * result locally, puts it into Observables and then reads the page metadata for the totals. The
 * filter is restored from IFilterService at construction, changed through SaveFilter or
 * ClearFilter, and drives both the server request and the local sort and grouping. Create, update
 * and delete go to the service first and only touch the local list after success; navigation to
 * the detail and form screens goes through the shared SelectedObservable.
 */
using AutoMapper;
using SOLTALIX.App.Core.Constants;
using SOLTALIX.App.Core.ZaldelixPermissions;
using SOLTALIX.App.Core.Extensions;
using SOLTALIX.App.Core.Forms.Uren;
using SOLTALIX.App.Core.Logging.Interfaces;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Core.Models.Filters;
using SOLTALIX.App.Core.Models.Pickers;
using SOLTALIX.App.Core.Models.View;
using SOLTALIX.App.Core.Presentation.BaseTypes;
using SOLTALIX.App.Core.Presentation.Interfaces;
using SOLTALIX.App.Core.Services;
using SOLTALIX.App.Core.Services.BaseTypes;
using SOLTALIX.App.Core.Services.Interfaces;
using SOLTALIX.App.Core.ViewModels.Uren;
using SOLTALIX.App.Core.Wrappers.Interfaces;
using SOLTALIX.App.Dto;
using MvvmCross;
using MvvmCross.Localization;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;

namespace SOLTALIX.App.Core.Presentation
{
    public class UrenPresentation : ListPresentationBase<Uur>, IUrenPresentation
    {
        private readonly IUrenService _urenService;
        private readonly ILogService _logService;
        private readonly IMapper _mapper;
        private readonly ISnackbar _snackbar;
        private readonly IFilterService _filterService;
        /// <summary>
        /// Sum of hours for the current result, read from the service's page metadata; reset to 0
        /// on some failed loads.
        /// </summary>
        private double _urenTotal;
        private double _kilometerTotal;
        /// <summary>
        /// Null means no filter is active, which GetFilterRequest, SortObservables, GroupingFunc
        /// and GetCollectionMessage each treat as their default case.
        /// </summary>
        private UrenFilter _urenFilter;
        /// <summary>
        /// Raised only by SaveFilter after a non-empty filter is stored; ClearFilter does not raise
        /// it.
        /// </summary>
        public event EventHandler UrenFilterUpdated;

        protected override PermissionKey PermissionKey => PermissionKey.EigenUren;
        /// <summary>
        /// Text lookups for the snackbar messages use the UrenViewModel's text set rather than the
        /// shared or base text sources.
        /// </summary>
        private readonly IMvxLanguageBinder _urenTextsource = new MvxLanguageBinder("SOLTALIX.App", typeof(UrenViewModel).Name);
        public UrenPresentation(IUrenService urenService, IUserService userService, ILogService logService, IMapper mapper, ISnackbar snackbar, IFilterService filterService) : base(userService)
        {
            _urenService = urenService;
            _logService = logService;
            _mapper = mapper;
            _snackbar = snackbar;
            _filterService = filterService;

            // Computed once here, so a change in the logged-in user's roles later is not picked up
            // by this instance; it decides whether grouping keys include the employee.
            HasMultiUserPermission = userService.LoggedInUser.IsAccountant || userService.LoggedInUser.IsSuper;
            // Restores the previously stored filter, so the list opens with the same filter and
            // sort as last time.
            UrenFilter = _filterService.GetFilter<UrenFilter>(null);
        }

        //Grouping function
        public Func<object, object> GroupingFunc
        {
            // Returns a key function for grouping list items: items whose key strings are equal
            // fall in one group.
            get
            {
                // The key is built by concatenating fields with no separator; for example, sorting
                // by Project with multi-user permission puts two entries in one group only when
                // their Project, Datum and Medewerker all match.
                if (UrenFilter != null)
                {
                    switch (UrenFilter.SortBy)
                    {
                        case UrenSortOptions.Project:
                            return HasMultiUserPermission ? (uur) => $"{((Uur)uur).Project}{((Uur)uur).Datum}{((Uur)uur).Medewerker}"
                                : (uur) => $"{((Uur)uur).Project}{((Uur)uur).Datum}";
                        case UrenSortOptions.Activiteit:
                            return HasMultiUserPermission ? (uur) => $"{((Uur)uur).Activiteit}{((Uur)uur).Datum}{((Uur)uur).Medewerker}"
                                : (uur) => $"{((Uur)uur).Activiteit}{((Uur)uur).Datum}";
                        default:
                            return HasMultiUserPermission ? (uur) => $"{((Uur)uur).Datum}{((Uur)uur).Medewerker}"
                                : (uur) => $"{((Uur)uur).Datum}";
                    }
                }

                // No filter gives the same key as the default case: date, plus the employee for
                // multi-user users.
                return HasMultiUserPermission ? (uur) => $"{((Uur)uur).Datum}{((Uur)uur).Medewerker}"
                    : (uur) => $"{((Uur)uur).Datum}";
            }
        }

        public double UrenTotal
        {
            get => _urenTotal;
            set => SetProperty(ref _urenTotal, value);
        }

        public double KilometerTotal
        {
            get => _kilometerTotal;
            set => SetProperty(ref _kilometerTotal, value);
        }

        public override string CollectionMessage => GetCollectionMessage("uren");

        /// <summary>
        /// Asks the service each time rather than caching, so it reflects the last page the service
        /// fetched.
        /// </summary>
        public override bool MoreDataAvailable => _urenService.MoreDataAvailable();

        public bool HasMultiUserPermission { get; }

        public UrenFilter UrenFilter
        {
            get => _urenFilter;
            set => SetProperty(ref _urenFilter, value);
        }

        protected override async Task<ServiceResult> InitializeTask()
        {
            // A null request is sent when no filter is active.
            var result = await _urenService.GetData(GetFilterRequest());
            if (!result.Success)
            {
                // On failure the hour total is zeroed and cached entries are removed so stale data
                // is not shown after a failed first load.
                UrenTotal = 0;
                _urenService.RemoveAllFromStorage();
                return HandleServiceErrorResult(result);
            }

            // The collection is replaced, not updated, so bindings see a new collection instance.
            Observables = new MvxObservableCollection<Uur>(SortObservables(result.Result));
            await GetMetadata();

            await RaisePropertyChanged(nameof(NoItems));

            // IsInitialized is set only after data, totals and the NoItems notification are in
            // place; CreateUur and UpdateUur use it to decide whether to reload the whole list.
            IsInitialized = true;
            DidReloadList = false;
            return ServiceResult.SuccessResult();
        }

        public override async Task<ServiceResult> LoadMore()
        {
            // Skips silently with a success result when another load is running or the service
            // reports no further pages, so repeated scroll triggers are harmless.
            if (Busy || !MoreDataAvailable)
            {
                _logService.Info(this, $"LoadMore stopped, Busy: {Busy}, MoreDataAvailable: {MoreDataAvailable}");
                return ServiceResult.SuccessResult();
            }

            try
            {
                // LoadingMore is reset in the finally block, so it is cleared on failure results
                // and on exceptions too.
                LoadingMore = true;
                var result = await _urenService.LoadMoreData(GetFilterRequest());
                if (!result.Success)
                {
                    UrenTotal = 0;
                    KilometerTotal = 0;
                    return HandleServiceErrorResult(result);
                }

                //Add to collection
                Observables.AddRange(SortObservables(result.Result).ToList());
                await GetMetadata();

                DidReloadList = false;

                return ServiceResult.SuccessResult();
            }

            finally
            {
                LoadingMore = false;
            }
        }

        public override async Task<ServiceResult> ReloadAllPages()
        {
            // Only Busy is checked here; unlike LoadMore a reload runs even when no more pages are
            // available.
            if (Busy)
            {
                _logService.Info(this, $"ReloadAllPages stopped, Busy: {Busy}");
                return ServiceResult.SuccessResult();
            }

            try
            {
                Refreshing = true;

                var result = await _urenService.ReloadAllPages(GetFilterRequest());
                if (!result.Success)
                {
                    UrenTotal = 0;
                    KilometerTotal = 0;
                    // Clears the service's cached entries so the failed reload does not leave the
                    // old list in storage.
                    _urenService.RemoveAllFromStorage();
                    return HandleServiceErrorResult(result);
                }

                //Add to collection
                Observables = new MvxObservableCollection<Uur>(SortObservables(result.Result));

                await GetMetadata();
                await RaisePropertyChanged(nameof(NoItems));

                // True marks that the list was fully replaced, as opposed to the initial load or
                // an appended page, which set it to false.
                DidReloadList = true;
                return ServiceResult.SuccessResult();
            }

            finally
            {
                Refreshing = false;
            }
        }

        public override void CancelLoadMore()
        {
            _urenService.CancelLoadMore();
        }

        /// <summary>
        /// Turns the filter form into the stored UrenFilter; a null form throws, and a form with
        /// every field empty or default clears the filter instead of storing an empty one.
        /// </summary>
        public void SaveFilter(UrenFilterForm urenForm)
        {
            if (urenForm == null)
            {
                throw new ArgumentNullException(nameof(urenForm), "Filter cannot be null");
            }

            if (urenForm.AllFieldsEmptyOrDefault())
            {
                ClearFilter();
                return;
            }

            // Reuses the existing filter object when there is one, so fields are overwritten in
            // place.
            UrenFilter ??= new UrenFilter();

            UrenFilter.ActiviteitId = urenForm.Activiteit.FormValue?.Id.ToNullableInt();
            UrenFilter.Activiteit = urenForm.Activiteit.FormValue?.DisplayName;

            UrenFilter.ProjectId = urenForm.Project.FormValue?.Id.ToNullableInt();
            UrenFilter.Project = urenForm.Project.FormValue?.DisplayName;

            // The Medewerker field itself may be null on the form, hence the extra
            // null-conditional before FormValue.
            UrenFilter.MedewerkerId = urenForm.Medewerker?.FormValue?.Id?.ToNullableInt();
            UrenFilter.Medwerker = urenForm.Medewerker?.FormValue?.DisplayName;

            // Picker values that are missing or of another type fall back to All, sort by Datum
            // and Ascending.
            UrenFilter.FilterType = (urenForm.FilterType.FormValue as EnumPickerItem<UrenFilterType>)?.EnumValue ?? UrenFilterType.All;
            UrenFilter.SortBy = (urenForm.SortBy.FormValue as EnumPickerItem<UrenSortOptions>)?.EnumValue ?? UrenSortOptions.Datum;
            UrenFilter.SortDirection = (urenForm.SortDirection.FormValue as ListSortDirectionPicker)?.ListSortDirection ?? ListSortDirection.Ascending;
            UrenFilter.Period = urenForm.Period.FormValue;

            _filterService.StoreFilter(UrenFilter);

            UrenFilterUpdated?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Removes the filter both in memory and in the filter store, so the next launch also
        /// starts unfiltered.
        /// </summary>
        public void ClearFilter()
        {
            UrenFilter = null;
            _filterService.RemoveCurrentFilter<UrenFilter>();
        }

        public override async Task<ServiceResult> Delete(IList<object> items)
        {
            // The permission is checked before inputs, so an unauthorised call throws even with an
            // empty list.
            if (!CanDelete)
                throw PermissionException.NotGranted(PermissionType.Delete);

            // A null, empty or all-null list returns a result carrying only an error message and
            // calls no service.
            if (items is not { Count: > 0 } || items.All(x => x == null))
            {
                return new ServiceResult
                {
                    ErrorMessage = BaseTextSource.GetText("NoItemsSelected", "tijdregistratie")
                };
            }

            // Null entries are skipped; every other entry must be a Uur, otherwise the cast
            // throws.
            var idsToDelete = items.Where(x => x != null).Select(x => ((Uur)x).Id).ToList();

            var result = await _urenService.Delete(idsToDelete);

            if (!result.Success)
            {
                _logService.Error(this, result.ToString());
                return result;
            }

            // Local entries are removed only after the service reported success, so a failed
            // delete leaves the list untouched.
            foreach (var selectedId in idsToDelete)
            {
                this.Observables.Remove(x => x.Id == selectedId);
            }

            // Clears the caller's list, which empties the selection that was passed in.
            items.Clear();

            RaiseListModifiedChanged();

            // Totals are fetched again from the service because the cached page metadata still
            // counts the deleted entries.
            await GetMetadata(refresh: true);

            // Two or more deleted entries show the plural message, one shows the singular.
            _snackbar.ShowSnackbar(idsToDelete.Count > 1 ? _urenTextsource.GetText("MultipleDeleted") : _urenTextsource.GetText("Deleted"));
            AnalyticsService.TrackEvent(AnalyticsEvents.Uren.Delete, new Dictionary<string, string> { { "AantalVerwijderd", idsToDelete.Count.ToString() } });
            return ServiceResult.SuccessResult();
        }

        //Create
        public async Task<ServiceResult<Uur>> CreateUur(Uur uur)
        {
            if (!CanCreate)
                throw PermissionException.NotGranted(PermissionType.Create);


            // Only users without multi-user rights get their own id filled in when no employee is
            // set; accountants and super users send the entry with whatever employee id it
            // carries.
            if (uur.MedewerkerId <= 0 && !UserService.LoggedInUser.IsSuper && !UserService.LoggedInUser.IsAccountant)
            {
                uur.MedewerkerId = UserService.LoggedInUser.Id;
            }

            // AutoMapper's Map<Uur> builds a new Uur from the argument, so the service receives a
            // copy.
            var serviceResult = await _urenService.Create(_mapper.Map<Uur>(uur));
            if (!serviceResult.Success)
            {
                _logService.Error(this, serviceResult.ToString());
                return serviceResult;
            }

            // With an initialized list the whole list is reloaded and the new entry becomes the
            // scroll target; otherwise the collection is rebuilt from the service's stored data.
            if (IsInitialized)
            {
                await ReloadAllPages();
                ScrollToObject = Observables.FirstOrDefault(u => u.Id == serviceResult.Result.Id);
            }
            else
            {
                await UpdateCollection();
                RaiseListModifiedChanged();
            }

            return ServiceResult.SuccessResult(serviceResult.Result);
        }

        /// <summary>
        /// Update a Uur
        /// </summary>
        public async Task<ServiceResult> UpdateUur(Uur uur)
        {
            if (!CanEdit)
                throw PermissionException.NotGranted(PermissionType.Update);

            // Looks up the stored version of the entry by id; it is null when storage returns
            // nothing or the id is absent.
            var oldUur = _urenService.GetDataFromStorage()?.Result?.FirstOrDefault(u => u.Id == uur.Id);

            var serviceResult = await _urenService.Update(_mapper.Map<Uur>(uur));
            if (!serviceResult.Success)
            {
                _logService.Error(this, serviceResult.ToString());
                return serviceResult;
            }

            if (IsInitialized)
            {
                // The server's version is copied into the existing item in place before the
                // reload, then the reloaded item with the same id becomes the scroll target.
                var uurInCollection = Observables.FirstOrDefault(x => x.Id == uur.Id);
                if (uurInCollection != null)
                    _mapper.Map<Uur, Uur>(serviceResult.Result, uurInCollection);

                await ReloadAllPages();

                ScrollToObject = Observables.FirstOrDefault(u => u.Id == serviceResult.Result.Id);
            }


            return ServiceResult.SuccessResult(serviceResult);
        }

        /// <summary>
        /// Sets the shared selection to the tapped entry and then navigates to the details screen.
        /// </summary>
        public async Task OpenUur(Uur selectedUur)
        {
            SelectedObservable = selectedUur;

            //Navigate to UrenDetails
            await Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<UrenDetailsViewModel>();
        }

        /// <summary>
        /// Without a parameter the form opens with the plain navigation overload; with one, the
        /// parameter is passed on to the form.
        /// </summary>
        public async Task OpenEditUur(Uur selectedUur, UrenFormViewModel.Parameter parameter = null)
        {
            SelectedObservable = selectedUur;

            //Navigate to UrenForm
            if (parameter == null)
            {
                await Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<UrenFormViewModel>();
                return;
            }

            await Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<UrenFormViewModel, UrenFormViewModel.Parameter>(parameter);
        }

        public Task NewUur(double? aantalUren = null, Action onUurSaved = null)
        {
            // Clearing the selection before opening the form separates a new entry from editing a
            // selected one.
            SelectedObservable = null;

            var parameter = new UrenFormViewModel.Parameter
            {
                AantalUren = aantalUren,
                OnCompletionAction = createdUur =>
                {
                    // A null created entry means nothing was saved, so neither the callback nor
                    // the snackbar runs.
                    if (createdUur == null)
                        return;

                    onUurSaved?.Invoke();

                    // The snackbar's Show action selects the newly created entry and opens its
                    // details as a modal screen.
                    _snackbar.ShowSnackbar(_urenTextsource.GetText("Added"), action: new Action(async () =>
                    {
                        var navigationService = Mvx.IoCProvider.Resolve<IMvxNavigationService>();
                        SelectedObservable = createdUur;
                        await navigationService.NavigateAsModal<UrenDetailsViewModel>();
                    }), actionTitle: SharedTextSource.GetText("Show"));
                }
            };

            //Navigate to UrenForm
            return Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<UrenFormViewModel, UrenFormViewModel.Parameter>(parameter);
        }


        /// <summary>
        /// Without refresh the totals come from the service's cached page metadata, falling back to
        /// 0; with refresh the service is asked again using the current filter.
        /// </summary>
        private async Task GetMetadata(bool refresh = false)
        {
            if (!refresh)
            {
                var metadata = _urenService.GetPageMetadata();
                UrenTotal = metadata?.TotalUren ?? 0;
                KilometerTotal = metadata?.TotalKilometers ?? 0;
                return;
            }

            var getMetaResult = await _urenService.RefreshMetadata(GetFilterRequest());
            // On a failed refresh the totals keep their previous values.
            if (getMetaResult.Success)
            {
                UrenTotal = getMetaResult.Result.TotalUren ?? 0;
                KilometerTotal = getMetaResult.Result.TotalKilometers ?? 0;
            }
        }

        /// <summary>
        /// Sorts entries locally to match the filter; with no filter the order is newest date
        /// first, then employee, project, activity and newest entry date.
        /// </summary>
        private IEnumerable<Uur> SortObservables(IEnumerable<Uur> uren)
        {
            if (UrenFilter == null)
            {
                return uren.OrderByDescending(x => x.Datum).ThenBy(x => x.Medewerker).ThenBy(x => x.Project).ThenBy(x => x.Activiteit).ThenByDescending(x => x.InvoerDatum);
            }

            // The chosen key is ordered in the filter's SortDirection and the rest break ties; for
            // Datum the direction also applies to InvoerDatum, while for the other keys Datum and
            // InvoerDatum stay descending.
            return UrenFilter.SortBy switch
            {
                UrenSortOptions.Datum => uren.OrderBy(x => x.Datum, UrenFilter.SortDirection).ThenBy(x => x.Medewerker).ThenBy(x => x.Project).ThenBy(x => x.Activiteit).ThenBy(x => x.InvoerDatum, UrenFilter.SortDirection),
                UrenSortOptions.Medewerker => uren.OrderBy(x => x.Medewerker, UrenFilter.SortDirection).ThenByDescending(x => x.Datum).ThenBy(x => x.Project).ThenBy(x => x.Activiteit)
                    .ThenByDescending(x => x.InvoerDatum),
                UrenSortOptions.Project => uren.OrderBy(x => x.Project, UrenFilter.SortDirection).ThenByDescending(x => x.Datum).ThenBy(x => x.Medewerker).ThenBy(x => x.Activiteit)
                    .ThenByDescending(x => x.InvoerDatum),
                UrenSortOptions.Activiteit => uren.OrderBy(x => x.Activiteit, UrenFilter.SortDirection).ThenByDescending(x => x.Datum).ThenBy(x => x.Medewerker).ThenBy(x => x.Project)
                    .ThenByDescending(x => x.InvoerDatum),
                _ => uren.OrderByDescending(x => x.Datum).ThenBy(x => x.Medewerker).ThenBy(x => x.Project).ThenBy(x => x.Activiteit)
                    .ThenByDescending(x => x.InvoerDatum)
            };
        }

        //Update metadata collection
        private async Task UpdateCollection()
        {
            // Rebuilds the list from the service's stored entries; if reading storage fails the
            // list is left as is but totals are still refreshed.
            var getDataResult = _urenService.GetDataFromStorage();
            if (getDataResult.Success)
            {
                Observables.ReplaceWith(SortObservables(getDataResult.Result));
                await RaisePropertyChanged(nameof(NoItems));
            }

            await GetMetadata(refresh: true);
        }

        //Delete single
        public async Task<ServiceResult> DeleteUur(Uur uur)
        {
            // Wraps the single entry in a list so it goes through the same permission, validation
            // and cleanup steps as a multi-delete.
            return await Delete(new List<object> { uur });
        }

        private async Task RaiseListModifiedChanged()
        {
            await RaisePropertyChanged(nameof(NoItems));
            await RaisePropertyChanged(nameof(CollectionMessage));
            await RaisePropertyChanged(nameof(ShowCollectionMessage));
        }


        /// <summary>
        /// With an active filter and an empty or missing list, the generic "NoResults" text
        /// replaces the base message, which is used in all other cases.
        /// </summary>
        public override string GetCollectionMessage(string entityName = null)
        {
            if (UrenFilter != null)
            {
                if (!(Observables?.Count > 0))
                {
                    return BaseTextSource.GetText("NoResults");
                }
            }

            return base.GetCollectionMessage(entityName);
        }

        /// <summary>
        /// Returns null when no filter is active; otherwise the filter is mapped to the request DTO
        /// sent with every load, reload and metadata refresh.
        /// </summary>
        private UrenFilterRequestDto GetFilterRequest()
        {
            if (UrenFilter == null)
            {
                return null;
            }

            return _mapper.Map<UrenFilterRequestDto>(UrenFilter);
        }
    }
}
