/*
 * Declares one awaitable call that takes a SendFeedbackDto and yields a bool.
 */
using SOLTALIX.App.Dto;
using System.Threading.Tasks;

namespace SOLTALIX.App.Core.Clients.Interfaces
{
    public interface IFeedbackClient
    {
        Task<bool> SendFeedback(SendFeedbackDto dto);
    }
}
