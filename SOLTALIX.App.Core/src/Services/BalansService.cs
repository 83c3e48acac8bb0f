/*
 * Fetches the balance overview for an end date from the balans client, maps it to the
 * BalansOverzicht model and stores it through the DAO, replacing the previous copy. A failed
 * response becomes a ServiceResult with the error type and the server message. A communication
 * exception is converted by ServiceBase, so callers always receive a ServiceResult.
 */
using System;
using System.Threading.Tasks;
using AutoMapper;
using SOLTALIX.App.Core.Clients.Interfaces;
using SOLTALIX.App.Core.DataAccess.Interfaces;
using SOLTALIX.App.Core.Exceptions;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Services.BaseTypes;
using SOLTALIX.App.Core.Services.Interfaces;
using SOLTALIX.App.Dto;

namespace SOLTALIX.App.Core.Services
{
    public class BalansService : ServiceBase, IBalansService
    {
        private readonly IBalansDao _overzichtDao;
        private readonly IBalansClient _client;
        private readonly IMapper _mapper;

        public BalansService(
            IBalansDao balansOverzichtDao, 
            IBalansClient balansClient, 
            AutoMapper.IMapper mapper)
        {
            _overzichtDao = balansOverzichtDao;
            _client = balansClient;
            _mapper = mapper;
        }

        public async Task<ServiceResult<BalansOverzicht?>> GetOverzicht(DateTime endDate, bool showGroups)
        {
            try
            {
                // showGroups is passed through to the request unchanged; only endDate and this
                // flag are sent.
                var request = new BalansRequestDto()
                {
                    EndDate = endDate,
                    ShowGroups = showGroups
                };
                var overzicht = await _client.GetOverzicht(request);
                if (overzicht.Success)
                {
                    var balansOverzicht = _mapper.Map<BalansOverzicht>(overzicht);
                    // Overwrite runs only on success, so a failed call leaves the previously
                    // stored overview in place.
                    _overzichtDao.Overwrite(balansOverzicht);
                    
                    return ServiceResult.SuccessResult(balansOverzicht);
                }

                // When the error has no message, the fixed text "Failed" is used.
                return new ServiceResult<BalansOverzicht?>()
                {
                    Error = overzicht.Error.GetServiceErrorType(),
                    ErrorMessage = overzicht.Error?.Message ?? "Failed"
                };
            }
            catch (EbCommunicationException ex)
            {
                return HandleCommunicationException<ServiceResult<BalansOverzicht?>>(ex, "Getting BalansOverzicht failed");
            }
        }
    }
}
