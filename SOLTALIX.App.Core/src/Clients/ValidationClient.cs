/*
 * Server-side validation by GET. Validate fills any endpoint format with an escaped value, and
 * ValidateIban does the same for the IBAN endpoint. Both calls can be cancelled.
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

namespace SOLTALIX.App.Core.Clients
{
    public class ValidationClient : ClientBase, IValidationClient
    {
        public ValidationClient(ISecureStorage secureStorage, ILogService logService) : base(secureStorage, logService)
        {
        }

        /// <summary>
        /// The value is escaped into the endpoint's {0}, e.g. Endpoints.Relaties.ValidateBtw.
        /// </summary>
        public Task<ValidationResponseDto> Validate(string value, string endpoint, CancellationToken cancellationToken)
        {
            // The endpoint must contain {0}; a value of "NL 01", for example, is escaped to
            // "NL%2001" before it is inserted.
            return Get<ValidationResponseDto>(string.Format(endpoint, value.EscapeDataString()), cancellationToken: cancellationToken);
        }

        public Task<IbanValidateResultDto> ValidateIban(string iban, CancellationToken cancellationToken)
        {
            // Returns its own result type rather than ValidationResponseDto.
            return Get<IbanValidateResultDto>(string.Format(Endpoints.Iban.Validate, iban.EscapeDataString()), cancellationToken: cancellationToken);
        }
    }
}
