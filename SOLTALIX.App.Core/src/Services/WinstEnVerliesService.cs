/*
 * Fetches a WinstEnVerliesOverzicht for a period from the client. A successful result is stored
 * through the DAO under a key built from its dates. Failures are returned as ServiceResult values
 * rather than thrown.
 */
using System;
using System.Threading.Tasks;
using AutoMapper;
using SOLTALIX.App.Core.Clients.Interfaces;
using SOLTALIX.App.Core.DataAccess.Interfaces;
using SOLTALIX.App.Core.Exceptions;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Models.Filters;
using SOLTALIX.App.Core.Services.BaseTypes;
using SOLTALIX.App.Core.Services.Interfaces;
using SOLTALIX.App.Dto;

namespace SOLTALIX.App.Core.Services
{
    public class WinstEnVerliesService : ServiceBase, IWinstEnVerliesService
    {
        private readonly IWinstEnVerliesOverzichtDao _overzichtDao;
        private readonly IWinstEnVerliesClient _client;
        private readonly IMapper _mapper;

        public WinstEnVerliesService(IWinstEnVerliesOverzichtDao winstEnVerliesOverzichtDao, IWinstEnVerliesClient winstEnVerliesClient, IMapper mapper)
        {
            _overzichtDao = winstEnVerliesOverzichtDao;
            _client = winstEnVerliesClient;
            _mapper = mapper;

            SetupFormattedErrors("het winst en verlies overzicht");
        }

        public async Task<ServiceResult<WinstEnVerliesOverzicht>> GetOverzicht(Period period, bool showGroups)
        {
            try
            {
                 var periodDto = _mapper.Map<PeriodDto>(period);
                // Both period dates must be set. Casting a null date throws
                // InvalidOperationException, which is not an EbCommunicationException and so is
                // not caught below.
                var response = await _client.GetOverzicht(
                    new WinstEnVerliesRequestDto
                    {
                        EndDate = (DateTime) period.EndDate,
                        StartDate = (DateTime) period.StartDate,
                        ShowGroups = showGroups
                    }
                );

                if (response.Success)
                {
                    var overzicht = _mapper.Map<WinstEnVerliesOverzicht>(response);
                    // The key joins the returned start and end dates. For example, 1 Jan 2023 to
                    // 31 Dec 2023 gives 2023010120231231, so Overwrite replaces any stored
                    // overview for the same span.
                    overzicht.Key = $"{overzicht.StartDate:yyyyMMdd}{overzicht.EndDate:yyyyMMdd}";
                    _overzichtDao.Overwrite(overzicht);

                    return ServiceResult.SuccessResult(overzicht);
                }

                // A null Error still maps to Generic through the null-checking extension, and the
                // message falls back to Failed.
                return new ServiceResult<WinstEnVerliesOverzicht>
                {
                    Error = response.Error.GetServiceErrorType(),
                    ErrorMessage = response.Error?.Message ?? "Failed"
                };
            }
            catch (EbCommunicationException e)
            {
                // The base-class helper turns the exception into a failed result, using the given
                // text as its description.
                return HandleCommunicationException<ServiceResult<WinstEnVerliesOverzicht>>(e, "Getting WinstEnVerliesOverzicht failed");
            }
        }
    }
}
