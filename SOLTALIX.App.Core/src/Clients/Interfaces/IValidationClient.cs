/*
 * Declares validation calls. Validate checks a value against a caller-supplied endpoint string,
 * and ValidateIban has a dedicated call. Both require a CancellationToken.
 */
using System.Threading;
using System.Threading.Tasks;
using SOLTALIX.App.Dto;

namespace SOLTALIX.App.Core.Clients.Interfaces
{
    public interface IValidationClient
    {
        Task<ValidationResponseDto> Validate(string value, string endpoint, CancellationToken cancellationToken);

        Task<IbanValidateResultDto> ValidateIban(string iban, CancellationToken cancellationToken);
    }
}
