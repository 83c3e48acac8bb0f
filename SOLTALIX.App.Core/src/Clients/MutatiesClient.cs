/*
 * Provides mutaties: a paged list posted to the Mutatie filter endpoint, creation of a single
 * mutatie that returns its details, and next-mutatie data for a given MutatieSoort. The class
 * keeps no state between calls.
 */
using System.Threading.Tasks;
using SOLTALIX.App.Core.Clients.BaseTypes;
using SOLTALIX.App.Core.Clients.Interfaces;
using SOLTALIX.App.Core.Constants;
using SOLTALIX.App.Core.Logging.Interfaces;
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Core.State;
using SOLTALIX.App.Dto;

using SOLTALIX.App.Dto.Interfaces;

namespace SOLTALIX.App.Core.Clients
{
    public class MutatiesClient : PagedClientBase<MutatieDtoPagedResponse, MutatieDto>, IMutatiesClient
    {
        /// <summary>
        /// Read by GetItems below as the target of every paged request.
        /// </summary>
        protected override string PaginationEndpoint => Endpoints.Mutatie.Filter;

        public MutatiesClient(ISecureStorage secureStorage, ILogService logService) : base(secureStorage, logService)
        {
        }

        public override Task<MutatieDtoPagedResponse> GetItems(IListRequestDto listRequest, string endpoint = null, System.Threading.CancellationToken cancellationToken = default)
        {
            return Post<IListRequestDto, MutatieDtoPagedResponse>(listRequest, PaginationEndpoint, cancellationToken: cancellationToken, addCulture: false);
        }

        public Task<MutatieDetailsDto> Create(CreateMutatieDto dto)
        {
            return Post<CreateMutatieDto, MutatieDetailsDto>(dto, endpoint: Endpoints.Mutatie.Rest, addCulture: false);
        }

        public Task<NextMutatieDataDto> GetNextMutatieData(MutatieSoort mutatieSoort)
        {
            // The enum is cast to int so its numeric value fills the format placeholder. Passing
            // the enum itself would make string.Format insert the member name instead.
            return Get<NextMutatieDataDto>(endpoint: string.Format(Endpoints.Mutatie.NextMutatieData, (int)mutatieSoort));
        }
    }
}
