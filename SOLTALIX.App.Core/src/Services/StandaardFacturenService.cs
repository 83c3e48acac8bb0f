/*
 * Fetches one invoice template by id through the client and maps the response to the app model
 * inside a service result, with failed responses turned into the base class's default error
 * result.
 */
using System.Threading.Tasks;
using AutoMapper;
using SOLTALIX.App.Core.Clients.Interfaces;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Services.BaseTypes;
using SOLTALIX.App.Core.Services.Interfaces;

namespace SOLTALIX.App.Core.Services
{
    public class StandaardFacturenService : ServiceBase, IStandaardFacturenService
    {
        private readonly IStandaardFacturenClient _client;
        private readonly IMapper _mapper;

        public StandaardFacturenService(IStandaardFacturenClient client, IMapper mapper)
        {
            _client = client;
            _mapper = mapper;
        }

        /// <summary>
        /// Fetches one template by id. A failed response becomes the default error result and is
        /// not thrown.
        /// </summary>
        public async Task<ServiceResult<StandaardFactuur>> GetDetails(int id)
        {
            // There is no try/catch here, so an exception thrown by the client reaches the caller
            // instead of becoming an error result.
            var dto = await _client.Details(id);
            if (!dto.Success)
            {
                return DefaultErrorResult<ServiceResult<StandaardFactuur>>(dto);
            }

            // Success is set here by hand, and the response object itself is what gets mapped to
            // the template.
            return new ServiceResult<StandaardFactuur>
            {
                Success = true,
                Result = _mapper.Map<StandaardFactuur>(dto)
            };
        }
    }
}
