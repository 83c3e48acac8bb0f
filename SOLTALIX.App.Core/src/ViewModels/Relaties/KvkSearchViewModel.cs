/*
 * Looks up companies in the KvK register by name and hands a Relatie built from the chosen entry
 * back to the calling view model, or null when closed without a choice. Prepare stores the
 * incoming term and ViewAppeared searches it; later searches come through SearchCommand. Search
 * fills Bedrijven with register hits plus ManualCompanyDto entries carrying the typed term.
 * BedrijfSelected turns the picked entry into a Relatie, fetching the branch address for register
 * hits before closing. Selecting and Close each send one analytics event saying whether a company
 * was picked.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using SOLTALIX.App.Core.ViewModels.BaseTypes;
using SOLTALIX.App.Core.Constants;
using SOLTALIX.App.Core.Logging.Interfaces;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Services.Interfaces;
using SOLTALIX.App.Dto;
using MvvmCross.Commands;
using MvvmCross.Localization;
using MvvmCross.ViewModels;

namespace SOLTALIX.App.Core.ViewModels.Relaties
{
    public class KvkSearchViewModel : BaseViewModel<string, Relatie>
    {
        /// <summary>
        /// Marks the entry standing for the typed name itself rather than a register hit;
        /// BedrijfSelected tests for this type to skip the address lookup.
        /// </summary>
        public class ManualCompanyDto : KvkCompanyDto
        {
        }

        private readonly IRelatieService _relatieService;
        private readonly ILogService _logService;

        public override IMvxLanguageBinder TextSource => new MvxLanguageBinder("SOLTALIX.App", "Relatie");

        #region Properties

        private bool _searching;

        public bool Searching
        {
            get => _searching;
            set => SetProperty(ref _searching, value);
        }

        private MvxObservableCollection<KvkCompanyDto> _bedrijven = new MvxObservableCollection<KvkCompanyDto>();

        public MvxObservableCollection<KvkCompanyDto> Bedrijven
        {
            get => _bedrijven;
            set => SetProperty(ref _bedrijven, value);
        }

        private string _errorMessage;

        public string ErrorMessage
        {
            get => _errorMessage;
            set => SetProperty(ref _errorMessage, value);
        }

        private string _searchTerm;

        public string SearchTerm
        {
            get => _searchTerm;
            set => SetProperty(ref _searchTerm, value);
        }

        public IMvxCommand<string> SearchCommand { get; }

        public IMvxAsyncCommand<KvkCompanyDto> BedrijfSelectedCommand { get; }

        #endregion

        public KvkSearchViewModel(IRelatieService relatieService, ILogService logService)
        {
            _relatieService = relatieService;
            _logService = logService;
            // MvxCommand does not await the lambda, so the search runs in the background; Search
            // handles service failures itself and uses Searching to drop overlapping calls.
            SearchCommand = new MvxCommand<string>(async (searchTerm) => await Search(searchTerm));
            BedrijfSelectedCommand = new MvxAsyncCommand<KvkCompanyDto>(BedrijfSelected);
        }

        public override void Prepare(string parameter)
        {
            SearchTerm = parameter;
        }

        public override void ViewAppeared()
        {
            base.ViewAppeared();
            
            if (!string.IsNullOrEmpty(SearchTerm))
            {
                // Not awaited, so the view shows before results arrive; this runs each time the
                // view appears with a non-empty term.
                Search(SearchTerm);
            }
        }

        private async System.Threading.Tasks.Task Search(string searchTerm)
        {
            // A call arriving while a search runs is dropped, not queued.
            if (Searching) return;
            // Blank input empties the list and shows a hint without calling the service; since
            // this return comes before the try, no manual entry is added.
            if (string.IsNullOrWhiteSpace(searchTerm))
            {
                Bedrijven.Clear();
                ErrorMessage = SharedTextSource.GetText("SearchHint");
                return;
            }

            try
            {
                Searching = true;
                ErrorMessage = null;
                var serviceResult = await _relatieService.KvkSearch(searchTerm);
                if (serviceResult.Success && serviceResult.Result.Any())
                {
                    Bedrijven.ReplaceWith(serviceResult.Result);
                    Bedrijven.Insert(0, new ManualCompanyDto { Bedrijf = searchTerm });
                }
                else
                {
                    Bedrijven.Clear();
                    ErrorMessage = SharedTextSource.GetText("NoResults");
                }
            }
            catch (Exception ex)
            {
                Bedrijven.Clear();
                _logService.Error(this, "KvK search failed", ex);
                ErrorMessage = SharedTextSource.GetText("NoResults");
            }
            finally
            {
                // Runs after results, no results and an exception alike, so the list always ends
                // with a manual entry for the typed term, in addition to the one at index 0 after
                // a successful search. Resetting Searching here keeps a failure from blocking
                // later searches.
                Bedrijven.Add(new ManualCompanyDto { Bedrijf = searchTerm });
                Searching = false;
            }
            
        }

        private async System.Threading.Tasks.Task BedrijfSelected(KvkCompanyDto dto)
        {

            // dto is dereferenced below, so a null selection (e.g. a cleared list selection) is
            // ignored before being tracked.
            if (dto == null) return;
            // dto is never null at this point, so a selection always records true, while Close
            // records false.
            TrackKvkSearchEvent(dto != null);
            var relatie = new Relatie
            {
                Bedrijf = dto.Bedrijf,
                KvkNummer = dto.KvkNummer,
                Adres = dto.Adres,
                Plaats = dto.Plaats
            };

            // A manual entry has only Bedrijf filled, so the Relatie goes back without a lookup.
            if (dto is ManualCompanyDto)
            {
                await NavigationService.Close(this, relatie);
            }
            else
            {
                // Vanuit de api komen alleen vestigingsnummers, we willen het actuelen bezoekadres hebben
                if (!string.IsNullOrEmpty(dto.VestigingsNummer))
                {
                    // On a failed or empty lookup the fields copied from dto above are kept; on
                    // success Adres, Postcode, Plaats and Land are replaced by the branch address.
                    var serviceResult = await _relatieService.GetKvkVestigingAdres(dto.VestigingsNummer);
                    if (serviceResult != null && serviceResult.Success && serviceResult.Result != null)
                    {
                        var adres = serviceResult.Result;
                        relatie.Adres = BuildAdres(adres);
                        relatie.Postcode = adres.Postcode;
                        relatie.Plaats = adres.Plaats;
                        relatie.Land = adres.Land;
                    }
                }

                await NavigationService.Close(this, relatie);
            }
        }

        public override System.Threading.Tasks.Task Close()
        {
            TrackKvkSearchEvent(false);
            return NavigationService.Close(this, null);
        }

        private void TrackKvkSearchEvent(bool bedrijfSelected)
        {
            AnalyticsService.TrackEvent(AnalyticsEvents.Relatie.KvkSearched, new System.Collections.Generic.Dictionary<string, string>
            {
                {"BedrijfGeselecteerd", bedrijfSelected.ToString()}
            });
        }

        /// <summary>
        /// Joins street, number and addition, collapses runs of two or more whitespace characters
        /// to one and trims, so missing parts leave no gaps: Kerkstraat, 12 and an empty addition
        /// give "Kerkstraat 12 ", trimmed to "Kerkstraat 12"; with an empty street too, " 12 "
        /// becomes "12".
        /// </summary>
        internal static string BuildAdres(KvkAdresDto adres)
        {
            return Regex.Replace(
                $"{adres.Straatnaam} {adres.Huisnummer} {adres.HuisnummerToevoeging}",
                @"\s\s+",
                " ").Trim();
        }
    }
}
