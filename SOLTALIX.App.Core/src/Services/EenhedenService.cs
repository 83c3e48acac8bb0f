/*
 * Serves the list of units from the local store, fetching from the API only when the store is
 * empty or forceRefresh is set. A fetched list is mapped from EenheidDto, overwrites the store and
 * is returned. A failed fetch returns the base class's error result without touching the store.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using SOLTALIX.App.Core.Clients.Interfaces;
using SOLTALIX.App.Core.DataAccess.Interfaces;
using SOLTALIX.App.Core.Extensions;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Services.BaseTypes;
using SOLTALIX.App.Core.Services.Interfaces;
using SOLTALIX.App.Dto;

namespace SOLTALIX.App.Core.Services
{
    public class EenhedenService : ServiceBase, IEenhedenService
    {
        private IEenhedenClient _client;
        private readonly IEenhedenDao _dao;
        private IMapper _mapper;

        public EenhedenService(
            IEenhedenClient eenhedenClient,
            IEenhedenDao dao,
            IMapper mapper
        )
        {
            _client = eenhedenClient;
            _dao = dao;
            _mapper = mapper;
        }

        public async Task<ServiceResult<IList<Eenheid>>> GetEenheden(bool forceRefresh = false)
        {
            // An empty store counts as a miss, so the first call on a fresh store always goes to
            // the API.
            var eenhedenFromCache = _dao.GetItems();
            if (!forceRefresh && eenhedenFromCache.Any())
            {
                return new ServiceResult<IList<Eenheid>>
                {
                    Success = true,
                    Result = eenhedenFromCache.OrderBy(e => e.Enkelvoud).ToList()
                };
            }

            var eenhedenFromApi = await _client.GetEenheden();

            if (!eenhedenFromApi.Success)
            {
                return DefaultErrorResult<ServiceResult<IList<Eenheid>>>(eenhedenFromApi);
            }

            var eenheden = eenhedenFromApi.Eenheden.Map<EenheidDto, Eenheid>(_mapper);

            // Stored in API order. Sorting by Enkelvoud happens only on the returned copies, on
            // both paths.
            _dao.Overwrite(eenheden);

            return new ServiceResult<IList<Eenheid>>
            {
                Success = true,
                Result = eenheden.OrderBy(e => e.Enkelvoud).ToList()
            };
        }
    }
}
