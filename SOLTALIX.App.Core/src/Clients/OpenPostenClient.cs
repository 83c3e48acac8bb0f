/*
 * Client for open posten. It has two paged list queries, for crediteuren and for debiteuren, which
 * POST the list request, and a details lookup by relatie and invoice number. Every call goes
 * through ClientBase and takes a cancellation token, which defaults to none.
 */
using System.Threading;
using System.Threading.Tasks;
using SOLTALIX.App.Core.Clients.BaseTypes;
using SOLTALIX.App.Core.Clients.Interfaces;
using SOLTALIX.App.Core.Constants;
using SOLTALIX.App.Core.Extensions;
using SOLTALIX.App.Core.Logging.Interfaces;
using SOLTALIX.App.Core.State;
using SOLTALIX.App.Dto;
using SOLTALIX.App.Dto.Interfaces;

namespace SOLTALIX.App.Core.Clients
{
    public class OpenPostenClient : ClientBase, IOpenPostenClient
    {
        public OpenPostenClient(ISecureStorage secureStorage, ILogService logService) : base(secureStorage, logService)
        {
        }

        public Task<OpenPostenPagedResponseDto> GetCrediteurenOpenPosten(IListRequestDto listRequest, CancellationToken token = default)
        {
            // The list request is the POST body, and addCulture is set to false for this call.
            return Post<IListRequestDto, OpenPostenPagedResponseDto>(listRequest, Endpoints.OpenPosten.Crediteuren, cancellationToken: token, addCulture: false);
        }

        public Task<OpenPostenPagedResponseDto> GetDebiteurenOpenPosten(IListRequestDto listRequest, CancellationToken token = default)
        {
            // Same as the crediteuren query except for the endpoint.
            return Post<IListRequestDto, OpenPostenPagedResponseDto>(listRequest, Endpoints.OpenPosten.Debiteuren, cancellationToken: token, addCulture: false);
        }

        /// <summary>
        /// The invoice number is a path segment, so it is escaped: "2024/01" is sent as "2024%2F01".
        /// </summary>
        public Task<OpenPostDetailsDto> GetOpenPostDetails(int relatieId, string factuurNummer, CancellationToken token = default)
        {
            // Details is a format string with {0} for the relatie id and {1} for the escaped
            // invoice number.
            return Get<OpenPostDetailsDto>(string.Format(Endpoints.OpenPosten.Details, relatieId, factuurNummer.EscapeDataString()), cancellationToken: token);
        }
    }
}
