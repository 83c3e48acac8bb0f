/*
 * Serves the verkoop and inkoop btw code lists from a local store, falling back to the API when
 * the store is empty or a refresh is forced. Both methods follow the same path. They read the
 * store and, if it is usable, return it sorted by Volgorde. Otherwise they fetch from the API, map
 * each DTO to BtwCode, sort, overwrite the stored list and return it. A failed API call returns
 * the base class's default error result and leaves the stored list untouched.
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
    public class BtwCodesService : ServiceBase, IBtwCodesService
    {
        private readonly IBtwCodesClient _client;
        private readonly IBtwCodesDao _dao;
        private readonly IMapper _mapper;

        public BtwCodesService(IBtwCodesClient client, IBtwCodesDao dao, IMapper mapper)
        {
            _client = client;
            _dao = dao;
            _mapper = mapper;
        }

        public async Task<ServiceResult<IList<BtwCode>>> GetVerkoopBtwCodes(bool forceRefresh = false)
        {
            // The store is read even when forceRefresh is set. An empty list counts as a miss, so
            // a store that was never filled always triggers a fetch.
            var verkoopCodesFromCache = _dao.GetVerkoopBtwCodes();
            if (!forceRefresh && verkoopCodesFromCache.Any())
            {
                var verkoopCodes = verkoopCodesFromCache.OrderBy(b => b.Volgorde).ToList();
  
                return new ServiceResult<IList<BtwCode>>
                {
                    Success = true,
                    Result = verkoopCodes
                };
            }

            var btwCodesFromApi = await _client.GetVerkoopBtwCodes();

            if (!btwCodesFromApi.Success)
            {
                return DefaultErrorResult<ServiceResult<IList<BtwCode>>>(btwCodesFromApi);
            }

            // Sorted before storing, so the overwritten list is already in Volgorde order; the
            // cache path sorts again anyway.
            var codes = btwCodesFromApi.BtwCodes.Map<BtwCodeDto, BtwCode>(_mapper).OrderBy(b => b.Volgorde).ToList();

            _dao.OverwriteVerkoopBtwCodes(codes);

            return new ServiceResult<IList<BtwCode>>
            {
                Success = true,
                Result = codes
            };
        }
                
        public async Task<ServiceResult<IList<BtwCode>>> GetInkoopBtwCodes(bool forceRefresh = false)
        {
            var inkoopCodesFromCache = _dao.GetInkoopBtwCodes();
            if (!forceRefresh && inkoopCodesFromCache.Any())
            {
                var inkoopCodes = inkoopCodesFromCache.OrderBy(b => b.Volgorde).ToList();

                return new ServiceResult<IList<BtwCode>>
                {
                    Success = true,
                    Result = inkoopCodes
                };
            }

            // With forceRefresh set, an API failure returns an error even if the store still held
            // codes.
            var btwCodesFromApi = await _client.GetInkoopBtwCodes();

            if (!btwCodesFromApi.Success)
            {
                return DefaultErrorResult<ServiceResult<IList<BtwCode>>>(btwCodesFromApi);
            }

            var codes = btwCodesFromApi.BtwCodes.Map<BtwCodeDto, BtwCode>(_mapper).OrderBy(b => b.Volgorde).ToList();

            _dao.OverwriteInkoopBtwCodes(codes);

            return new ServiceResult<IList<BtwCode>>
            {
                Success = true,
                Result = codes
            };
        }
    }
}
