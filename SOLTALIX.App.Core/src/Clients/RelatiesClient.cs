/*
 * Client for relaties. Paged filtering comes from PagedClientBase through the PaginationEndpoint
 * override, and every other member is a single ClientBase call. Reads use Get, create and mailing
 * list updates use Post, update uses PutWithBoolResult and delete uses Delete. Any text typed by
 * the user is escaped before it goes into a URL.
 */
using System.Threading.Tasks;
using SOLTALIX.App.Core.Clients.BaseTypes;
using SOLTALIX.App.Core.Clients.Interfaces;
using SOLTALIX.App.Core.Constants;
using SOLTALIX.App.Core.Extensions;
using SOLTALIX.App.Core.Logging.Interfaces;
using SOLTALIX.App.Core.State;
using SOLTALIX.App.Dto;

namespace SOLTALIX.App.Core.Clients
{
    public class RelatiesClient : PagedClientBase<RelatieDtoPagedResponse, RelatieDto>, IRelatiesClient
    {
        /// <summary>
        /// Gives the paged base class the filter endpoint.
        /// </summary>
        protected override string PaginationEndpoint => Endpoints.Relaties.Filter;

        public RelatiesClient(ISecureStorage secureStorage, ILogService logService) : base(secureStorage, logService)
        {
        }

        public Task<RelatieDetailsDto> Details(int relatieId)
        {
            // The id goes in as a path segment after Rest, e.g. relatie 42 gives Rest/42.
            return Get<RelatieDetailsDto>($"{Endpoints.Relaties.Rest}/{relatieId}");
        }

        public Task<RelatieMailingLijstResponseDto> RelatieMailingLijsten(int relatieId)
        {
            // MailingLijsten is a format string that takes the relatie id in {0}.
            return Get<RelatieMailingLijstResponseDto>(string.Format(Endpoints.Relaties.MailingLijsten, relatieId));
        }

        public Task<CustomRelatieFieldsResponseDto> GetCustomFields()
        {
            return Get<CustomRelatieFieldsResponseDto>(Endpoints.Relaties.CustomFields);
        }

        public Task<RelatieDetailsDto> Create(RelatieCreateDto createDto)
        {
            // Returns RelatieDetailsDto, a different type from the create DTO that was sent;
            // addCulture is false.
            return Post<RelatieCreateDto, RelatieDetailsDto>(createDto, Endpoints.Relaties.Rest, addCulture: false);
        }

        public Task<RelatieDetailsDto> Update(RelatieUpdateDto updateDto)
        {
            // Uses PutWithBoolResult rather than the plain Put that UrenClient uses.
            return PutWithBoolResult<RelatieUpdateDto, RelatieDetailsDto>(updateDto, Endpoints.Relaties.Rest);
        }

        public Task<NextRelatieDataDto> GetNextRelatieData()
        {
            return Get<NextRelatieDataDto>(Endpoints.Relaties.NextRelatieData);
        }

        public Task<KvkResponseDto> KvkSearch(string searchTerm)
        {
            // The search term is escaped, so a space in a company name goes in as %20.
            return Get<KvkResponseDto>(string.Format(Endpoints.Relaties.KvkSearch, searchTerm.EscapeDataString()));
        }

        public Task<KvkAdresDto> KvkVestigingAdres(string vestigingNummer)
        {
            // The vestiging number is escaped into the {0} slot.
            return Get<KvkAdresDto>(string.Format(Endpoints.Relaties.KvkVestigingAdres, vestigingNummer.EscapeDataString()));
        }

        public Task<RelatieDetailsDto> Delete(int id)
        {
            return Delete<RelatieDetailsDto>($"{Endpoints.Relaties.Rest}/{id}");
        }

        public Task<AdresDto> GetAddress(string postcode, string huisnummer)
        {
            // Postcode and huisnummer fill {0} and {1}, each escaped, so "12 a" becomes "12%20a".
            return Get<AdresDto>(string.Format(Endpoints.Relaties.AddressSearch, postcode.EscapeDataString(), huisnummer.EscapeDataString()));
        }

        public Task<bool> RelatieUpdateMailingLijst(int relatieId, RelatieMailinglijstUpdateDto mailinglijstIds)
        {
            // The non-generic Post gives back only a bool; the relatie id goes in the URL and the
            // selected lists go in the body.
            return Post(mailinglijstIds, string.Format(Endpoints.Relaties.MailingLijstenUpdate, relatieId));
        }
    }
}
