/*
 * Sends user feedback text through the feedback client and turns the client's true or false result
 * into a ServiceResult, with communication exceptions handled by the base class.
 */
using System.Threading.Tasks;
using SOLTALIX.App.Core.Clients.Interfaces;
using SOLTALIX.App.Core.Exceptions;
using SOLTALIX.App.Core.Services.BaseTypes;
using SOLTALIX.App.Core.Services.Interfaces;
using SOLTALIX.App.Dto;

namespace SOLTALIX.App.Core.Services
{
    public class FeedbackService : ServiceBase, IFeedbackService
    {
        private readonly IFeedbackClient _client;

        public FeedbackService(IFeedbackClient client)
        {
            _client = client;
        }

        public async Task<ServiceResult> SendFeedback(string feedback)
        {
            try
            {
                SetupFormattedErrors("feedback", false);
                var sendFeedbackDto = new SendFeedbackDto {FeedbackMessage = feedback};
                // The client returns only a boolean, so a false result gives the default error
                // result without any further detail.
                return await _client.SendFeedback(sendFeedbackDto)
                    ? ServiceResult.SuccessResult()
                    : DefaultErrorResult();
            }
            catch (EbCommunicationException cEx)
            {
                return HandleCommunicationException<ServiceResult>(cEx, "Sending feedback failed");
            }
        }
    }
}
