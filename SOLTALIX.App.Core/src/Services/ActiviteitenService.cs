/*
 * Creates an activiteit remotely. The model is mapped to a DTO, sent through the client, and a
 * successful response is mapped back into the model. The error-text context is set once in the
 * constructor, not on every call. A validation error in the response is raised as an
 * EbValidationException that carries the property name and extended message. Other failures become
 * a default error result, and communication exceptions are turned into a result by the base
 * handler.
 */
using System;
using System.Threading.Tasks;
using AutoMapper;
using SOLTALIX.App.Core.Clients.Interfaces;
using SOLTALIX.App.Core.Exceptions;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Services.BaseTypes;
using SOLTALIX.App.Core.Services.Interfaces;
using SOLTALIX.App.Dto;
using SOLTALIX.App.Dto.Enums;

// ReSharper disable PossibleInvalidOperationException

namespace SOLTALIX.App.Core.Services
{
	public class ActiviteitenService : ServiceBase, IActiviteitenService
	{
		private readonly IActiviteitenClient _client;
		private readonly IMapper _mapper;

		public ActiviteitenService(IActiviteitenClient client, IMapper mapper)
		{
			_client = client;
			_mapper = mapper;
			SetupFormattedErrors("de activiteiten");
		}

        public async Task<ServiceResult<Activiteit>> CreateActiviteit(Activiteit activiteit)
        {
            try
            {
                var dto = _mapper.Map<ActiviteitDto>(activiteit);
                var response = await _client.CreateActiviteit(dto);
                if (response.Success)
                {
                    // The response object itself is the mapping source, so the mapper needs a map
                    // from that response type to Activiteit.
                    return ServiceResult.SuccessResult(_mapper.Map<Activiteit>(response));
                }

                // Only validation errors leave as an exception. Callers get a ServiceResult for
                // every other failure, and a missing Error also goes to the default result.
                if (response.Error != null && response.Error.ParsedErrorType == ErrorType.ValidationError)
                {
                    throw new EbValidationException(response.Error.Message)
                    {
                        PropertyName = response.Error.PropertyName,
                        ExtendedMessage = response.Error.ExtendedMessage
                    };
                }

                return DefaultErrorResult<ServiceResult<Activiteit>>(response);
            }
            catch (EbCommunicationException e)
            {
                return HandleCommunicationException<ServiceResult<Activiteit>>(e, "Creating activiteit failed");
            }
        }
    }
}
