/*
 * Declares one awaitable lookup from an integer id to an EmailSjabloonDto.
 */
using SOLTALIX.App.Dto;
using System.Threading.Tasks;

namespace SOLTALIX.App.Core.Clients.Interfaces
{
    public interface IEmailSjablonenClient
    {
        Task<EmailSjabloonDto> GetDetails(int id);
    }
}
