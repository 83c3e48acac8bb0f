/*
 * Declares asynchronous validation of a string against a named endpoint, and a separate IBAN
 * validation; both take a CancellationToken so the caller can abandon a pending check.
 */
using System.Threading;
using System.Threading.Tasks;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Models.Validation;
using SOLTALIX.App.Core.Services.BaseTypes;

namespace SOLTALIX.App.Core.Services.Interfaces
{
    public interface IValidationService
    {
        Task<ServiceResult<ValidationResult>> Validate(string value, string endpoint, CancellationToken cancellationToken);

        Task<ServiceResult<IbanValidationResult>> ValidateIban(string iban, CancellationToken cancellationToken);
    }
}
