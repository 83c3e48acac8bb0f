/*
 * Reads administraties through two ClientBase GETs: one for the user's own administraties and one
 * for those reached as accountant, each with its own endpoint constant and response type.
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
    public class AdministratieClient : ClientBase, IAdministratieClient
    {
        public AdministratieClient(ISecureStorage secureStorage, ILogService logService) : base(secureStorage, logService)
        {
        }

        public Task<AdministratiesResponse> GetAdministraties()
        {
            return Get<AdministratiesResponse>(Endpoints.Administratie.OwnAdministraties);
        }

        /// <summary>
        /// Follows the same pattern as the own-administraties call and differs only in endpoint and
        /// response type.
        /// </summary>
        public Task<AccountantAdministratiesResponse> GetAccountantAdministraties()
        {
            return Get<AccountantAdministratiesResponse>(Endpoints.Administratie.AccountantAdministraties);
        }
    }
}
