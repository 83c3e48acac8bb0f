/*
 * Fetches one e-mail template by id from the client and maps it to EmailSjabloon; nothing is
 * cached.
 */
using System.Threading.Tasks;
using AutoMapper;
using SOLTALIX.App.Core.Clients.Interfaces;
using SOLTALIX.App.Core.Exceptions;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Services.BaseTypes;
using SOLTALIX.App.Core.Services.Interfaces;
using static SOLTALIX.App.Core.Services.BaseTypes.ServiceResult;

namespace SOLTALIX.App.Core.Services
{
    public class EmailSjablonenService : ServiceBase, IEmailSjablonenService
    {
        private readonly IEmailSjablonenClient _client;
        private readonly IMapper _mapper;

        public EmailSjablonenService(IEmailSjablonenClient client, IMapper mapper)
        {
            _client = client;
            _mapper = mapper;
        }

        public async Task<ServiceResult<EmailSjabloon>> GetDetails(int id)
        {
            // Set outside the try, so the wording is in place both for an unsuccessful response
            // and for the EbCommunicationException handler; other exceptions propagate.
            SetupFormattedErrors("e-mailsjabloon", false);

            try
            {
                var result = await _client.GetDetails(id);

                if (result.Success)
                {
                    return SuccessResult(_mapper.Map<EmailSjabloon>(result));
                }

                // A response without Success goes through the base class's default error handling
                // rather than throwing.
                return DefaultErrorResult<ServiceResult<EmailSjabloon>>(result);
            }
            catch (EbCommunicationException e)
            {
                return HandleCommunicationException<ServiceResult<EmailSjabloon>>(e,
                    "Getting emailsjabloon details failed");
            }
        }
    }
}
