/*
 * Sends feedback with the untyped Post overload, which yields only a bool rather than a response
 * DTO. Unlike the typed Post calls elsewhere here, it leaves addCulture at the base default.
 */
using System.Threading.Tasks;
using SOLTALIX.App.Core.Clients.BaseTypes;
using SOLTALIX.App.Core.Clients.Interfaces;
using SOLTALIX.App.Core.Constants;
using SOLTALIX.App.Core.Logging.Interfaces;
using SOLTALIX.App.Core.State;
using SOLTALIX.App.Dto;


namespace SOLTALIX.App.Core.Clients
{
    public class FeedbackClient : ClientBase, IFeedbackClient
    {
        public FeedbackClient(ISecureStorage secureStorage, ILogService logService) : base(secureStorage, logService)
        {
        }

        public Task<bool> SendFeedback(SendFeedbackDto dto)
        {
            return Post(dto, Endpoints.Feedback.Rest);
        }
    }
}
