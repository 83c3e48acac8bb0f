using System.Threading.Tasks;
using SOLTALIX.App.Core.Clients.BaseTypes;
using SOLTALIX.App.Core.Clients.Interfaces;
using SOLTALIX.App.Core.Constants;
using SOLTALIX.App.Core.Logging.Interfaces;
using SOLTALIX.App.Core.State;
using SOLTALIX.App.Dto;

namespace SOLTALIX.App.Core.Clients
{
    public class KostenplaatsenClient : ClientBase, IKostenplaatsenClient
    {
        public KostenplaatsenClient(ISecureStorage secureStorage, ILogService logService) : base(secureStorage, logService)
        {
        }

        /// <summary>
        /// A single GET on the collection path with no id or filter; the whole set comes back in
        /// one KostenplaatsenResponse.
        /// </summary>
        public Task<KostenplaatsenResponse> GetKostenplaatsen()
        {
            return Get<KostenplaatsenResponse>(Endpoints.Kostenplaatsen.Rest);
        }
    }
}
