/*
 * Loads a single e-mail sjabloon by appending its id to the EmailSjablonen REST path; for example,
 * id 7 gives that path followed by "/7".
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
    public class EmailSjablonenClient : ClientBase, IEmailSjablonenClient
    {
        public EmailSjablonenClient(ISecureStorage secureStorage, ILogService logService) : base(secureStorage, logService)
        {
        }

        public Task<EmailSjabloonDto> GetDetails(int id)
        {
            return Get<EmailSjabloonDto>($"{Endpoints.EmailSjablonen.Rest}/{id}");
        }
    }
}
