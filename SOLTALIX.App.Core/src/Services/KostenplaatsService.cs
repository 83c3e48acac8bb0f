/*
 * Fetches all cost centres from the client in one call and maps each DTO to a Kostenplaats model;
 * nothing is cached.
 */
using AutoMapper;
using SOLTALIX.App.Core.Clients.Interfaces;
using SOLTALIX.App.Core.Extensions;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Services.BaseTypes;
using SOLTALIX.App.Core.Services.Interfaces;
using SOLTALIX.App.Dto;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace SOLTALIX.App.Core.Services
{
    public class KostenplaatsService : ServiceBase, IKostenplaatsService
    {
        private readonly IKostenplaatsenClient _client;
        private readonly IMapper _mapper;

        public KostenplaatsService(IKostenplaatsenClient client, IMapper mapper)
        {
            _client = client;
            _mapper = mapper;
        }

        public async Task<ServiceResult<IList<Kostenplaats>>> GetKostenplaatsen()
        {
            var response = await _client.GetKostenplaatsen();
            if (!response.Success)
            {
                // On failure, the client's response is turned into the base class's standard error
                // result.
                return DefaultErrorResult<ServiceResult<IList<Kostenplaats>>>(response);
            }

            // Maps each KostenplaatsDto through the shared AutoMapper instance.
            IList<Kostenplaats> kostenplaatsen = response.Kostenplaatsen.Map<KostenplaatsDto, Kostenplaats>(_mapper);

            return new ServiceResult<IList<Kostenplaats>>
            { Success = true, Result = kostenplaatsen };
        }
    }
}
