/*
 * Handles leden, represented by relatie DTOs. It provides a paged list posted to the Leden filter
 * endpoint and read, create, update and delete of a single lid. It also fetches next-lid data for
 * a new entry and reads and updates a lid's mailing-list memberships. Single-item calls append the
 * id to the Leden REST path, while the mailing-list calls fill a format string with the relatie
 * id.
 */
using System.Threading.Tasks;
using SOLTALIX.App.Core.Clients.BaseTypes;
using SOLTALIX.App.Core.Clients.Interfaces;
using SOLTALIX.App.Core.Constants;
using SOLTALIX.App.Core.Logging.Interfaces;
using SOLTALIX.App.Core.State;
using SOLTALIX.App.Dto;

using SOLTALIX.App.Dto.Interfaces;

namespace SOLTALIX.App.Core.Clients
{
    public class LedenClient : PagedClientBase<RelatieDtoPagedResponse, RelatieDto>, ILedenClient
    {
        /// <summary>
        /// GetItems posts to this property, so overriding it here routes the paged list to the
        /// leden filter path.
        /// </summary>
        protected override string PaginationEndpoint => Endpoints.Leden.Filter;

        public LedenClient(ISecureStorage secureStorage, ILogService logService) : base(secureStorage, logService)
        {
        }

        public override Task<RelatieDtoPagedResponse> GetItems(IListRequestDto listRequest, string endpoint = null, System.Threading.CancellationToken cancellationToken = default)
        {
            // The endpoint argument is ignored in favour of PaginationEndpoint.
            return Post<IListRequestDto, RelatieDtoPagedResponse>(listRequest, PaginationEndpoint, cancellationToken: cancellationToken, addCulture: false);
        }

        public Task<RelatieDetailsDto> GetDetails(int lidId)
        {
            return Get<RelatieDetailsDto>($"{Endpoints.Leden.Rest}/{lidId}");
        }

        public Task<RelatieDetailsDto> Create(RelatieCreateDto relatieDto)
        {
            return Post<RelatieCreateDto, RelatieDetailsDto>(relatieDto, endpoint: Endpoints.Leden.Rest, addCulture: false);
        }

        public Task<RelatieDetailsDto> Update(RelatieUpdateDto updateDto)
        {
            return PutWithBoolResult<RelatieUpdateDto, RelatieDetailsDto>(updateDto, Endpoints.Leden.Rest);
        }

        public Task<NextRelatieDataDto> GetNextLidData()
        {
            return Get<NextRelatieDataDto>(endpoint: Endpoints.Leden.NextLidData);
        }

        public Task<RelatieMailingLijstResponseDto> LidMailingLijsten(int relatieId)
        {
            return Get<RelatieMailingLijstResponseDto>(endpoint: string.Format(Endpoints.Leden.MailingLijsten, relatieId));
        }

        public Task<RelatieDetailsDto> Delete(int id)
        {
            return Delete<RelatieDetailsDto>($"{Endpoints.Leden.Rest}/{id}");
        }

        public Task<bool> LidUpdateMailingLijst(int relatieId, RelatieMailinglijstUpdateDto mailinglijstIds)
        {
            // Posts the chosen mailing-list ids to the update path for relatieId through the
            // untyped Post, so the caller gets only a bool back, not the updated lists.
            return Post(mailinglijstIds, endpoint: string.Format(Endpoints.Leden.MailingLijstenUpdate, relatieId));
        }
    }
}
