/*
 * Wraps the facturen endpoints: a filtered paged list, file download, next-factuur data and
 * settings lookups, create, read, update and delete, total and price calculations, and sending by
 * e-mail. Every method makes a single call into a ClientBase helper. Each endpoint comes from
 * Endpoints.Facturen in one of three forms: a fixed path, the REST path plus "/id", or a format
 * string filled with the id. The class holds no state of its own.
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
    public class FacturenClient : ClientBase, IFacturenClient, IPagedClient<FactuurDtoPagedResponse>
    {
        public FacturenClient(ISecureStorage secureStorage, ILogService logService) : base(secureStorage, logService)
        {
        }

        /// <summary>
        /// The endpoint argument is not consulted: the list request always goes to
        /// Endpoints.Facturen.Filter. The token is passed on so a caller can cancel a page load.
        /// </summary>
        public Task<FactuurDtoPagedResponse> GetItems(IListRequestDto listRequest, string endpoint = null, System.Threading.CancellationToken cancellationToken = default)
        {
            return Post<IListRequestDto, FactuurDtoPagedResponse>(listRequest, endpoint: Endpoints.Facturen.Filter, cancellationToken: cancellationToken, addCulture: false);
        }

        public Task<ByteArrayResultDto> DownloadFactuur(int factuurId)
        {
            // Endpoints.Facturen.Download is a format string whose placeholder receives the
            // factuur id, and GetFile returns the body as a ByteArrayResultDto rather than a typed
            // DTO.
            return GetFile(string.Format(Endpoints.Facturen.Download, factuurId));
        }

        public Task<NextFactuurDataDto> GetNextFactuurData()
        {
            return Get<NextFactuurDataDto>(endpoint: Endpoints.Facturen.NextFactuurData);
        }

        public Task<FactuurSettingsDto> GetFactuurSettings()
        {
            return Get<FactuurSettingsDto>(endpoint: Endpoints.Facturen.Settings);
        }

        public Task<CreateFactuurResponseDto> Create(CreateFactuurDto dto)
        {
            return Post<CreateFactuurDto, CreateFactuurResponseDto>(dto, Endpoints.Facturen.Rest, addCulture: false);
        }

        public Task<FactuurDetailsDto> Details(int factuurId)
        {
            return Get<FactuurDetailsDto>($"{Endpoints.Facturen.Rest}/{factuurId}");
        }

        public Task<FactuurDetailsDto> Delete(int factuurId)
        {
            return Delete<FactuurDetailsDto>($"{Endpoints.Facturen.Rest}/{factuurId}");
        }
        
        public Task<UpdateFactuurDto> Update(UpdateFactuurDto updateDto)
        {
            // Uses PutWithBoolResult instead of Put, and the result is typed as the same
            // UpdateFactuurDto that was sent.
            return PutWithBoolResult<UpdateFactuurDto, UpdateFactuurDto>(updateDto, Endpoints.Facturen.Rest);
        }

        public Task<CalculateFactuurTotalsResponseDto> CalculateTotals(CalculateFactuurTotalsRequestDto requestDto)
        {
            return Post<CalculateFactuurTotalsRequestDto, CalculateFactuurTotalsResponseDto>(requestDto, Endpoints.Facturen.CalculateTotals, addCulture: false);
        }

        public Task<CalculatePrijsResponseDto> CalculatePrijsExcl(CalculatePrijsRequestDto requestDto)
        {
            // CalculatePrijsExcl and CalculatePrijsIncl share request and response types and
            // differ only in the endpoint they post to.
            return Post<CalculatePrijsRequestDto, CalculatePrijsResponseDto>(requestDto, Endpoints.Facturen.CalculatePrijsExcl, addCulture: false);
        }

        public Task<CalculatePrijsResponseDto> CalculatePrijsIncl(CalculatePrijsRequestDto requestDto)
        {
            return Post<CalculatePrijsRequestDto, CalculatePrijsResponseDto>(requestDto, Endpoints.Facturen.CalculatePrijsIncl, addCulture: false);
        }

        public Task<EmailResponseDto> Mail(FactuurEmailRequestDto requestDto)
        {
            return Post<FactuurEmailRequestDto, EmailResponseDto>(requestDto, Endpoints.Facturen.Mail, addCulture: false);
        }

        public Task<EmailDataDto> GetMailData(int factuurId, int sjabloonId)
        {
            // Builds a two-level path: for factuurId 12 and sjabloonId 3, the MailData format is
            // filled with 12 and "/3" is appended.
            return Get<EmailDataDto>($"{string.Format(Endpoints.Facturen.MailData, factuurId)}/{sjabloonId}");
        }
    }
}
