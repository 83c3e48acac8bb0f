/*
 * Fetches, for one relatie id, an abonnement response that carries an incasso count. It fills the
 * id into the endpoint's format template and sends a GET through the ClientBase helpers built from
 * the injected secure storage and log service.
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
    public class AbonnementenClient : ClientBase, IAbonnementenClient
    {
        public AbonnementenClient(ISecureStorage secureStorage, ILogService logService) : base(secureStorage, logService)
        {
        }

        public Task<AbonnementWithIncassoCountResponseDto> GetAbonnementWithIncassoCountForRelatie(int relatieId)
        {
            return Get<AbonnementWithIncassoCountResponseDto>(string.Format(Endpoints.Abonnementen.CountWithIncassoForRelatie, relatieId));
        }
    }
}
