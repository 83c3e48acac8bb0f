/*
 * Reads one artikel by id and creates new ones, using the ClientBase GET and POST helpers on the
 * artikelen REST endpoint.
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
    public class ArtikelenClient : ClientBase, IArtikelenClient
    {
        public ArtikelenClient(ISecureStorage secureStorage, ILogService logService) : base(secureStorage, logService)
        {
        }

        public Task<ArtikelDto> GetArtikel(int id)
        {
            // The id is appended as a path segment, so id 42 gives "{Rest}/42".
            return Get<ArtikelDto>($"{Endpoints.Artikelen.Rest}/{id}");
        }

        public Task<ArtikelDto> Create(ArtikelDto dto)
        {
            return Post<ArtikelDto, ArtikelDto>(dto, Endpoints.Artikelen.Rest, excludeStatisticsPollRequest: false);
        }
    }
}
