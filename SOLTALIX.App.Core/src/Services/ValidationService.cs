/*
 * Runs server-side validations through the validation client and turns each outcome into a
 * ServiceResult. A success becomes a mapped result, and a failed response becomes the base class's
 * default error result. A communication exception becomes a result built from that exception.
 * Validate calls a caller-supplied endpoint template, while ValidateIban uses a dedicated client
 * call.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using AutoMapper;
using SOLTALIX.App.Core.Clients.Interfaces;
using SOLTALIX.App.Core.Exceptions;
using SOLTALIX.App.Core.Extensions;
using SOLTALIX.App.Core.Models.Validation;
using SOLTALIX.App.Core.Services.BaseTypes;
using SOLTALIX.App.Core.Services.Interfaces;
using SOLTALIX.App.Dto;

namespace SOLTALIX.App.Core.Services
{
    public class ValidationService : ServiceBase, IValidationService
    {
        private readonly IValidationClient _validationClient;
        private readonly IMapper _mapper;

        public ValidationService(IValidationClient validationClient, IMapper mapper)
        {
            _validationClient = validationClient;
            _mapper = mapper;
        }

        public async Task<ServiceResult<ValidationResult>> Validate(string value, string endpoint, CancellationToken cancellationToken)
        {
            const string valueReplacementPlaceholder = "{0}";
            // The endpoint must contain the {0} placeholder for the value. Without it,
            // ArgumentException is thrown before any request is made, unlike every other failure
            // here, which comes back as a result.
            if (!endpoint.Contains(valueReplacementPlaceholder))
            {
                throw new ArgumentException("The value cannot be injected in the endpoint make sure the string contains {0}", nameof(endpoint));
            }

            try
            {
                var result = await _validationClient.Validate(
                    value,
                    endpoint,
                    cancellationToken
                );

                if (result.Success)
                {
                    return ServiceResult.SuccessResult(_mapper.Map<ValidationResult>(result));
                }
                else
                {
                    return DefaultErrorResult<ServiceResult<ValidationResult>>(result);
                }
            }
            catch (EbCommunicationException e)
            {
                // Communication exceptions are not rethrown. They are converted into a failed
                // ServiceResult of the requested result type.
                return e.ToValidationResult<ValidationResult>();
            }
        }

        public async Task<ServiceResult<IbanValidationResult>> ValidateIban(string iban, CancellationToken cancellationToken)
        {
            try
            {
                var result = await _validationClient.ValidateIban(iban, cancellationToken);

                if (result.Success)
                {
                    return ServiceResult.SuccessResult(_mapper.Map<IbanValidationResult>(result));
                }
                else
                {
                    return DefaultErrorResult<ServiceResult<IbanValidationResult>>(result);
                }
            }
            catch (EbCommunicationException e)
            {
                // Same conversion as in Validate, typed for IBAN results.
                return e.ToValidationResult<IbanValidationResult>();
            }
        }
    }
}
