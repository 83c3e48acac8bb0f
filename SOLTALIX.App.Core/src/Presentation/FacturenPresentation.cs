/*
 * Presents the list of invoices (Factuur) and the actions around them: loading, paging, filtering,
 * sorting, create, update, delete, e-mail and PDF preview. Data is fetched through the invoices
 * service using a request built from the current FactuurFilter and SearchTerm, then sorted locally
 * before it fills the Observables collection. The filter is restored from the filter service at
 * construction, changed through SaveFilter or ClearFilter, and persisted again there. After a
 * create, update or e-mail, the list is refreshed in one of two ways. If the list was initialized
 * it reloads all pages; otherwise it is rebuilt from the service's storage.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using SOLTALIX.App.Core.Constants;
using SOLTALIX.App.Core.ZaldelixPermissions;
using SOLTALIX.App.Core.Extensions;
using SOLTALIX.App.Core.Forms.Facturen;
using SOLTALIX.App.Core.Logging.Interfaces;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Core.Models.Filters;
using SOLTALIX.App.Core.Models.Pickers;
using SOLTALIX.App.Core.Models.Service;
using SOLTALIX.App.Core.Models.View;
using SOLTALIX.App.Core.Presentation.BaseTypes;
using SOLTALIX.App.Core.Presentation.Interfaces;
using SOLTALIX.App.Core.Services.BaseTypes;
using SOLTALIX.App.Core.Services.Interfaces;
using SOLTALIX.App.Core.Utils;
using SOLTALIX.App.Core.ViewModels.BaseTypes.Enums;
using SOLTALIX.App.Core.ViewModels.Bestanden;
using SOLTALIX.App.Core.ViewModels.Facturen;
using SOLTALIX.App.Core.Wrappers.Interfaces;
using SOLTALIX.App.Dto;
using MvvmCross;
using MvvmCross.Localization;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;

namespace SOLTALIX.App.Core.Presentation
{
    public class FacturenPresentation :
        ListPresentationBase<Factuur>,
        IFacturenPresentation
    {
        private readonly IFacturenService _facturenService;
        private readonly IFilterService _filterService;
        private readonly IMapper _mapper;
        private readonly ILogService _logService;
        private readonly IBtwCodesService _btwCodesService;
        /// <summary>
        /// A null value means no filter is active. Sorting and request building then fall back to
        /// date-descending defaults.
        /// </summary>
        private FactuurFilter _factuurFilter;
        /// <summary>
        /// Kept raw here; GetFilterRequest turns a blank or whitespace-only term into null before
        /// sending.
        /// </summary>
        private string _searchTerm;
        private readonly ISnackbar _snackbar;
        private readonly IGrootboekService _grootboekService;

        protected override PermissionKey PermissionKey => PermissionKey.Facturen;

        /// <summary>
        /// Delegates to the service, which tracks paging state across GetData, LoadMore and
        /// ReloadAllPages calls.
        /// </summary>
        public override bool MoreDataAvailable => _facturenService.MoreDataAvailable();
        
        public IMvxLanguageBinder TextSource => new MvxLanguageBinder("SOLTALIX.App", "Facturen");

        public override string CollectionMessage => GetCollectionMessage("facturen");
        
        public string SearchTerm
        {
            get => _searchTerm;
            set => SetProperty(ref _searchTerm, value);
        }
        
        public FactuurFilter FactuurFilter
        {
            get => _factuurFilter;
            set => SetProperty(ref _factuurFilter, value);
        }

        public FacturenPresentation(
            IFacturenService facturenService,
            IFilterService filterService,
            IMapper mapper,
            IGrootboekService grootboekService,
            ILogService logService,
            IUserService userService,
            IBtwCodesService btwCodesService,
            ISnackbar snackbar)
            : base(userService)
        {
            _facturenService = facturenService;
            _filterService = filterService;
            _mapper = mapper;
            _logService = logService;
            _btwCodesService = btwCodesService;
            _snackbar = snackbar;
            _grootboekService = grootboekService;
            
            // Restores any filter persisted earlier, so a new presentation starts with the user's
            // last choice. The result may be null when none was stored.
            FactuurFilter = _filterService.GetFilter<FactuurFilter>();
        }

        /// <summary>
        /// Loads the first page for the current filter and replaces Observables with a freshly
        /// sorted collection. On failure the error is handled and passed back, and Observables is
        /// left untouched.
        /// </summary>
        protected override async Task<ServiceResult> InitializeTask()
        {
            ServiceResult<IList<Factuur>> serviceResult = 
                await _facturenService.GetData(GetFilterRequest());

            if (!serviceResult.Success)
            {
                HandleServiceErrorResult(serviceResult);

                return serviceResult;
            }

            Observables = new MvxObservableCollection<Factuur>(SortObservables(serviceResult.Result));

            return ServiceResult.SuccessResult();
        }

        public override async Task<ServiceResult> LoadMore()
        {
            // Guards against overlapping page loads and against requesting beyond the last page.
            // Both cases count as success so callers need no special handling.
            if (Busy || !MoreDataAvailable)
            {
                _logService.Info(this, $"LoadMore stopped, Busy: {Busy}, MoreDataAvailable: {MoreDataAvailable}");

                return ServiceResult.SuccessResult();
            }

            try
            {
                // Set inside the try so the finally block always clears it, even when the service
                // fails or throws.
                LoadingMore = true;

                ServiceResult<IList<Factuur>> serviceResult = await _facturenService.LoadMoreData(GetFilterRequest());

                if (!serviceResult.Success)
                {
                    return HandleServiceErrorResult(serviceResult);
                }

                // Each new page is sorted on its own and appended. The whole list is therefore not
                // re-sorted across page boundaries.
                Observables.AddRange(SortObservables(serviceResult.Result));

                return ServiceResult.SuccessResult();
            }
            finally
            {
                LoadingMore = false;
            }
        }

        /// <summary>
        /// Refetches every page loaded so far and swaps in a new sorted collection. Refreshing is
        /// cleared in finally regardless of outcome.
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

                ServiceResult<IList<Factuur>> serviceResult = await _facturenService.ReloadAllPages(GetFilterRequest());

                if (!serviceResult.Success)
                {
                    return HandleServiceErrorResult(serviceResult);
                }

                Observables = new MvxObservableCollection<Factuur>(SortObservables(serviceResult.Result));
                // Observables now points to a new collection instance, so NoItems must be
                // re-raised for bound views to notice the change.
                await RaisePropertyChanged(nameof(NoItems));

                DidReloadList = true;

                return ServiceResult.SuccessResult();
            }
            finally
            {
                Refreshing = false;
            }
        }

        /// <summary>
        /// Fetches the invoice, then the sales VAT codes and the invoice settings in that order. If
        /// any of the three calls fails, that failure is returned, copied into a Factuur-typed
        /// result where needed. Only after all succeed are the totals rows reformatted for display
        /// from the exclusive and inclusive amounts.
        /// </summary>
        protected override async Task<ServiceResult<Factuur>> GetDetailsImpl(int id)
        {
            ServiceResult<Factuur> result = await _facturenService.GetDetails(id);

            if (!result.Success)
            {
                return result;
            }

            ServiceResult<IList<BtwCode>> btwCodesResult = await _btwCodesService.GetVerkoopBtwCodes(false);

            if (!btwCodesResult.Success)
            {
                return ServiceResult.Copy<Factuur>(btwCodesResult);
            }
            
            ServiceResult<FactuurSettings> resultSettings = await _facturenService.GetFactuurSettings();

            if (!resultSettings.Success)
            {
                return ServiceResult.Copy<Factuur>(resultSettings);
            }

            Factuur factuur = result.Result;
            factuur.TotalsRows = TotalsPresentationHelper.GetTotalsForDisplay(factuur.TotalsRows, factuur.BedragExclusief, factuur.BedragInclusief);

            return ServiceResult.SuccessResult(factuur);
        }

        /// <summary>
        /// Uses the stored copy only when it carries complete details. A list item loaded without
        /// details, or one that is missing, falls back to GetDetails.
        /// </summary>
        public async Task<ServiceResult<Factuur>> GetFromCache(int id)
        {
            Factuur factuurDetailsStorage = _facturenService
                .GetItemByIdFromStorage(id);

            if (factuurDetailsStorage != null && factuurDetailsStorage.HasCompleteDetails)
            {
                return ServiceResult.SuccessResult(factuurDetailsStorage);
            }

            return await GetDetails(id);
        }
                
        /// <summary>
        /// Copies each form field's value into the active filter, creating one if none exists, and
        /// then persists it. A form with every field empty or default clears the filter instead of
        /// storing an empty one.
        /// </summary>
        public void SaveFilter(FactuurFilterForm filter)
        {
            if (filter == null)
            {
                throw new ArgumentNullException(nameof(filter));
            }

            if (filter.AllFieldsEmptyOrDefault())
            {
                ClearFilter();
                return;
            }

            if (FactuurFilter == null)
            {
                FactuurFilter = new FactuurFilter();
            }
            
            FactuurFilter.Period = filter.Period.FormValue;
            FactuurFilter.BedragVan = filter.BedragVan.FormValue;
            FactuurFilter.BedragTot = filter.BedragTot.FormValue;
            FactuurFilter.FactuurnummerVan = filter.FactuurnummerVan.FormValue;
            FactuurFilter.FactuurnummerTot = filter.FactuurnummerTot.FormValue;
            FactuurFilter.TrefwoordRegels = filter.TrefwoordRegels.FormValue;
            FactuurFilter.MachtigingsKenmerk = filter.MachtigingsKenmerk.FormValue;
            // An absent incasso field means false. Likewise, a missing sort field or a value that
            // is not an enum picker gives sorting by Datum, and a non-direction picker gives
            // Descending.
            FactuurFilter.AutomatischeIncasso = filter.AutomatischeIncasso?.FormValue ?? false;
            FactuurFilter.Relatie = filter.Relatie.FormValue as PickerItem;
            FactuurFilter.SortBy = (filter.SortBy?.FormValue as EnumPickerItem<FactuurSortOptions>)?.EnumValue ?? FactuurSortOptions.Datum;
            FactuurFilter.SortDirection = (filter.SortDirection.FormValue as ListSortDirectionPicker)?.ListSortDirection ?? ListSortDirection.Descending;
            
            _filterService.StoreFilter(FactuurFilter);
        }

        /// <summary>
        /// Clears both the in-memory filter and the persisted copy, so the next construction also
        /// starts unfiltered.
        /// </summary>
        public void ClearFilter()
        {
            FactuurFilter = null;
            
            _filterService.RemoveCurrentFilter<FactuurFilter>();
        }

        /// <summary>
        /// Orders invoices by the chosen field in the filter's direction, using the OrderBy
        /// overload that takes a ListSortDirection. For the number, relation-name and amount sorts,
        /// ties are broken by invoice date, newest first. Example: with SortBy Bedrag and
        /// Ascending, amounts 50, 20 and 50 dated Jan and Mar give 20, then the Mar 50, then the
        /// Jan 50.
        /// </summary>
        private IEnumerable<Factuur> SortObservables(IEnumerable<Factuur> facturen)
        {
            // With no filter, the default order is newest invoice date first.
            if (FactuurFilter == null)
                return facturen.OrderByDescending(x => x.FactuurDatum);

            switch (FactuurFilter.SortBy)
            {
                case FactuurSortOptions.FactuurNummer:
                    return facturen.OrderBy(x => x.FactuurNummer, FactuurFilter.SortDirection)
                        .ThenByDescending(x => x.FactuurDatum);
                case FactuurSortOptions.RelatieNaam:
                    return facturen.OrderBy(x => x.RelatieNaam, FactuurFilter.SortDirection)
                        .ThenByDescending(x => x.FactuurDatum);
                case FactuurSortOptions.Bedrag:
                    return facturen.OrderBy(x => x.BedragInclusief, FactuurFilter.SortDirection)
                        .ThenByDescending(x => x.FactuurDatum);
                case FactuurSortOptions.Datum:
                    return facturen.OrderBy(x => x.FactuurDatum, FactuurFilter.SortDirection);
                default:
                    // Any other enum value also gets the default newest-first order.
                    return facturen.OrderByDescending(x => x.FactuurDatum);
            }
        }

        private FactuurFilterRequestDto GetFilterRequest()
        {
            // Without an active filter, a temporary Descending filter is mapped. It is not stored,
            // so FactuurFilter stays null.
            FactuurFilter filter = FactuurFilter ?? new FactuurFilter
            {
                SortDirection = ListSortDirection.Descending
            };
            
            filter.SortDirection = filter.SortDirection;
            
            // AutoMapper turns the filter into the request DTO. The search term is not part of the
            // filter, so it is set afterwards.
            var request = _mapper.Map<FactuurFilterRequestDto>(filter);
            request.SearchTerm = string.IsNullOrWhiteSpace(SearchTerm)
                ? null
                : SearchTerm;

            return request;
        }

        /// <summary>
        /// Opens the new-invoice form with a completion callback. The callback does nothing if no
        /// invoice was created. If the user chose to mail it directly, it starts the e-mail flow
        /// with fromAdd true. Otherwise it shows an "Added" snackbar whose Show action opens the
        /// new invoice's details modally.
        /// </summary>
        public Task NewFactuur()
        {
            var parameter = new FactuurFormViewModel.Parameter
            {
                OnCompletionAction = async (createdFactuur, directMailen, emailAddress) =>
                {
                    if (createdFactuur == null)
                    {
                        return;
                    }

                    if (directMailen)
                    {
                        await EmailFactuur(createdFactuur.Id, emailAddress, true);
                    }
                    else
                    {
                        _snackbar.ShowSnackbar(
                            TextSource.GetText("Added"),
                            SnackbarDuration.Long,
                            SharedTextSource.GetText("Show"),
                            async () =>
                            {
                                await Mvx.IoCProvider.Resolve<IMvxNavigationService>()
                                    .NavigateAsModal<FactuurDetailsViewModel, FactuurDetailsViewModel.Parameter>(
                                        new FactuurDetailsViewModel.Parameter
                                        {
                                            FactuurId = createdFactuur.Id
                                        });
                            }
                        );
                    }
                }
            };

            return Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<FactuurFormViewModel, FactuurFormViewModel.Parameter>(parameter);
        }

        /// <summary>
        /// Opens the e-mail screen and reacts when it completes. The message text depends on the
        /// caller. For fromAdd it is AddedAndMailed or AddedMailCancelled. For fromDetails it is
        /// Mailed, or nothing at all on cancel. In every other case it is EditedAndMailed or
        /// EditedMailCancelled.
        /// </summary>
        public async Task EmailFactuur(int factuurId, string emailAddress, bool fromAdd, Action<Factuur> afterSendAction = null, bool fromDetails = false)
        {
            string successText = fromAdd
                ? TextSource.GetText("AddedAndMailed")
                : fromDetails ? TextSource.GetText("Mailed") : TextSource.GetText("EditedAndMailed");

            string notSuccessText = fromAdd
                ? TextSource.GetText("AddedMailCancelled")
                : TextSource.GetText("EditedMailCancelled");
            
            var parameter = new EmailFactuurViewModel.Parameter
            {
                FactuurId = factuurId, 
                ToEmailAddress = emailAddress, 
                FromAdd = fromAdd, 
                OnCompletionAction = (success, updatedFactuur) =>
                {
                    // A cancelled send started from the details screen shows no snackbar. Example:
                    // success false and fromDetails true skips this block, while success false and
                    // fromDetails false shows the cancelled text.
                    if (success || !fromDetails)
                    {
                        _snackbar.ShowSnackbar(
                            success ? successText : notSuccessText,
                            actionTitle: fromAdd ? SharedTextSource.GetText("Show") : null,
                            duration: SnackbarDuration.Long,
                            action: fromAdd ? () =>
                            {
                                Mvx.IoCProvider.Resolve<IMvxNavigationService>()
                                    .NavigateAsModal<FactuurDetailsViewModel, FactuurDetailsViewModel.Parameter>(new FactuurDetailsViewModel.Parameter
                                        {
                                            FactuurId = factuurId
                                        }
                                    ).GetAwaiter();
                            } : (Action)null
                        );
                    }

                    if (success)
                    {
                        // Runs only after a successful send and receives whatever invoice the
                        // e-mail screen passes back, which may be null.
                        afterSendAction?.Invoke(updatedFactuur);
                    }
                }
            };

            await Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<EmailFactuurViewModel, EmailFactuurViewModel.Parameter>(parameter);
        }
        
        /// <summary>
        /// Requires create permission and throws otherwise rather than returning a failed result.
        /// On success, an initialized list is fully reloaded so the new invoice appears in its
        /// sorted place and can be scrolled to. An uninitialized list is instead rebuilt from the
        /// service's storage.
        /// </summary>
        public async Task<ServiceResult<Factuur>> Create(Factuur factuur)
        {
            if (!CanCreate)
            {
                throw PermissionException.NotGranted(PermissionType.Create);
            }
    
            ServiceResult<Factuur> serviceResult = await _facturenService.Create(factuur, true);

            if (!serviceResult.Success)
            {
                _logService.Error(this, serviceResult.ToString());
                
                return serviceResult;
            }
            
            if (IsInitialized)
            {
                await ReloadAllPages();
                
                // The new invoice may lie outside the loaded pages or be excluded by the filter;
                // ScrollToObject is then null.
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
        /// Same refresh flow as Create, but with update permission. Invoice line ids that were
        /// edited or deleted are passed on to the service. The scroll target is looked up by the id
        /// of the invoice passed in.
        /// </summary>
        public async Task<ServiceResult<Factuur>> Update(Factuur factuur, List<int> editedFactuurRegelIds, List<int> deletedFactuurRegelIds)
        {
            if (!CanEdit)
            {
                throw PermissionException.NotGranted(PermissionType.Update);
            }

            ServiceResult<Factuur> serviceResult = await _facturenService.Update(factuur, editedFactuurRegelIds, deletedFactuurRegelIds);

            if (!serviceResult.Success)
            {
                _logService.Error(this, serviceResult.ToString());
                
                return serviceResult;
            }
            
            if (IsInitialized)
            {
                await ReloadAllPages();
                
                ScrollToObject = Observables.FirstOrDefault(u => u.Id == factuur.Id);
            }
            else
            {
                await UpdateCollection();
                RaiseListModifiedChanged();
            }
            
            return ServiceResult.SuccessResult(serviceResult.Result);
        }

        /// <summary>
        /// Sends the e-mail, then tries to return the refreshed invoice. For the add flow it
        /// reloads all pages and takes the item from the list. Otherwise it fetches full details.
        /// The result is still a success with a null invoice when the list is not initialized or
        /// when the detail fetch fails.
        /// </summary>
        public async Task<ServiceResult<Factuur>> SendEmail(EmailFactuur emailModel, bool fromAdd)
        {
            ServiceResult serviceResult = await _facturenService.EmailFactuur(emailModel);

            if (!serviceResult.Success)
            {
                _logService.Error(this, serviceResult.Error.ToString());
                
                return ServiceResult.Copy<Factuur>(serviceResult);
            }

            Factuur updatedFactuur = null;
            
            if (IsInitialized)
            {
                if (fromAdd)
                {
                    await ReloadAllPages();
                    
                    Factuur newItem = Observables.FirstOrDefault(u => u.Id == emailModel.FactuurId);
                    ScrollToObject = newItem;

                    updatedFactuur = newItem;
                }
                else
                {
                    ServiceResult<Factuur> updatedFactuurResult = await GetDetails(emailModel.FactuurId);
                    updatedFactuur = updatedFactuurResult.Success ? updatedFactuurResult.Result : null;
                }
            }

            return ServiceResult.SuccessResult(updatedFactuur);
        }
        
        /// <summary>
        /// Requires delete permission. On success it removes the item from the local list instead
        /// of reloading, notifies the bound list properties, and records an analytics event.
        /// Failures are logged and returned without any snackbar.
        /// </summary>
        public async Task<ServiceResult> Delete(int factuurId)
        {
            if (!CanDelete)
            {
                throw PermissionException.NotGranted(PermissionType.Delete);
            }
    
            ServiceResult serviceResult = await _facturenService.Delete(factuurId);
            
            if (serviceResult.Success)
            {
                _snackbar.ShowSnackbar(TextSource.GetText("DeletedMessage"), SnackbarDuration.Long);
                
                Observables.Remove(x => x.Id == factuurId);

                RaiseListModifiedChanged();
                
                AnalyticsService.TrackEvent(AnalyticsEvents.Facturen.Delete);
                
                return ServiceResult.SuccessResult();
            }
            else
            {
                _logService.Error(this, serviceResult.ToString());
                
                return serviceResult;
            }
        }

        /// <summary>
        /// Edit and duplicate both open the same form and differ only in FormMode. The caller's
        /// delegate is handed to the form as its completion callback.
        /// </summary>
        public async Task OpenEdit(int factuurId, FactuurFormViewModel.OnSaveFactuurDelegate onCompleteAction)
        {
            FactuurFormViewModel.Parameter parameter = new FactuurFormViewModel.Parameter
            {
                OnCompletionAction = onCompleteAction,
                FactuurId = factuurId,
                FormMode = FormMode.Edit
            };

            await NavigateToFacturenFormPage(parameter);
        }

        public async Task OpenDuplicate(int factuurId, FactuurFormViewModel.OnSaveFactuurDelegate onCompleteAction)
        {
            FactuurFormViewModel.Parameter parameter = new FactuurFormViewModel.Parameter
            {
                OnCompletionAction = onCompleteAction,
                FactuurId = factuurId,
                FormMode = FormMode.Duplicate
            };

            await NavigateToFacturenFormPage(parameter);
        }

        /// <summary>
        /// Shows a loading indicator while the PDF is downloaded. The finally block hides it on
        /// every path, including a failed download and navigation errors. The service returns a
        /// file path, which is passed to the preview along with the invoice number as its title.
        /// </summary>
        public async Task OpenPdf(Factuur factuur)
        {
            try
            {
                await UserDialogs.ShowDefaultLoading();

                ServiceResult<string> serviceResult = await _facturenService.DownloadFactuur(factuur.Id);

                if (!serviceResult.Success)
                {
                    HandleServiceErrorResult(serviceResult);

                    return;
                }

                PdfPreviewViewModel.Parameter parameter = new PdfPreviewViewModel.Parameter
                {
                    DisplayName = factuur.FactuurNummer,
                    FullPath = serviceResult.Result
                };

                await Mvx.IoCProvider.Resolve<IMvxNavigationService>()
                    .Navigate<PdfPreviewViewModel, PdfPreviewViewModel.Parameter>(parameter);
            }
            finally
            {
                UserDialogs.HideLoading();
            }
        }

        public Task<ServiceResult<FactuurTotalsResult>> CalculateFactuurTotals(
            InclusiefExclusiefBtw inclusiefExclusiefBtw, IList<ProductDienstRegel> factuurRegels)
        {
            return TotalsPresentationHelper.CalculateFactuurTotals(inclusiefExclusiefBtw, factuurRegels);
        }

        /// <summary>
        /// Rebuilds the list from the service's stored data, sorted with the current filter.
        /// ReplaceWith reuses the existing collection instance. If reading storage fails, the list
        /// is left unchanged.
        /// </summary>
        private async Task UpdateCollection()
        {
            var serviceResult = _facturenService.GetDataFromStorage();
            
            if (serviceResult.Success)
            {
                Observables.ReplaceWith(SortObservables(serviceResult.Result));
                await RaisePropertyChanged(nameof(NoItems));
            }
        }

        /// <summary>
        /// Raises the three list-state properties that depend on the item count, one after another,
        /// so bound views update their empty-state message.
        /// </summary>
        private async Task RaiseListModifiedChanged()
        {
            await RaisePropertyChanged(nameof(NoItems));
            await RaisePropertyChanged(nameof(CollectionMessage));
            await RaisePropertyChanged(nameof(ShowCollectionMessage));
        }

        /// <summary>
        /// Rejects a null parameter before navigating, since the form needs at least its mode and
        /// completion callback.
        /// </summary>
        private async Task NavigateToFacturenFormPage(FactuurFormViewModel.Parameter parameter)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException(nameof(parameter));
            }
            
            await Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<FactuurFormViewModel, FactuurFormViewModel.Parameter>(parameter);
        }
    }
}
