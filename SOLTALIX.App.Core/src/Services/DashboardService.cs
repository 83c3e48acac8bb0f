/*
 * Provides three dashboard figures, each fetched through the dashboard client, mapped to a model
 * and wrapped in a ServiceResult. The two saldo overviews check a view permission first, return a
 * stored copy when forceUpdate is false, and store every fresh result. The winst and verlies
 * comparison is always fetched and never stored. Each method sets the error wording through
 * SetupFormattedErrors and turns an EbCommunicationException into an error result; any other
 * exception propagates to the caller.
 */
using System.Threading.Tasks;
using AutoMapper;
using SOLTALIX.App.Core.Clients.Interfaces;
using SOLTALIX.App.Core.DataAccess.Interfaces;
using SOLTALIX.App.Core.ZaldelixPermissions;
using SOLTALIX.App.Core.Exceptions;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Core.Services.BaseTypes;
using SOLTALIX.App.Core.Services.Interfaces;
using static SOLTALIX.App.Core.Services.BaseTypes.ServiceResult;

namespace SOLTALIX.App.Core.Services
{
    public class DashboardService : ServiceBase, IDashboardService
    {
        private readonly IDashboardClient _dashboardClient;
        private readonly IDashboardDao _dashboardDao;
        private readonly IMapper _mapper;

        public DashboardService(
            IDashboardClient dashboardClient,
            IDashboardDao dashboardDao,
            IMapper mapper)
        {
            _dashboardClient = dashboardClient;
            _dashboardDao = dashboardDao;
            _mapper = mapper;
        }

        /// <summary>
        /// forceUpdate defaults to true, so a caller must pass false explicitly to get the stored
        /// copy.
        /// </summary>
        public async Task<ServiceResult<BetalingsmiddelenOverview>> GetBetalingsmiddelenOverview(bool forceUpdate = true)
        {
            try
            {
                SetupFormattedErrors("saldo betalingsmiddelen", false);

                // Checked before the store is read, so a user without view permission on Balans
                // gets MissingPermission even when a stored copy exists.
                if (!PermissionChecker.HasPermission(PermissionKey.Balans, PermissionType.View))
                    return new ServiceResult<BetalingsmiddelenOverview>
                    {
                        Error = ServiceErrorType.MissingPermission
                    };

                if (!forceUpdate)
                {
                    var backupBetalingsmiddelenOverview = _dashboardDao.GetSaldoBetalingsMiddelen();
                    // A missing stored copy falls through to the API call, so forceUpdate false
                    // means prefer the store rather than use only the store.
                    if (backupBetalingsmiddelenOverview != null)
                    {
                        return SuccessResult(_mapper.Map<BetalingsmiddelenOverview>(backupBetalingsmiddelenOverview));
                    }
                }                

                var result = await _dashboardClient.GetSaldoBetalingsmiddelen();

                if (result.Success)
                {
                    var betalingsmiddelenOverview = _mapper.Map<BetalingsmiddelenOverview>(result);
                    // The stored object is mapped again when it is read back on the cached path
                    // above.
                    _dashboardDao.StoreSaldoBetalingsMiddelen(betalingsmiddelenOverview);
                    return SuccessResult(betalingsmiddelenOverview);
                }
                
                return DefaultErrorResult<ServiceResult<BetalingsmiddelenOverview>>(result);
            }
            catch (EbCommunicationException e)
            {
                return HandleCommunicationException<ServiceResult<BetalingsmiddelenOverview>>(e,
                    "Getting saldo betalingsmiddelen failed");
            }
        }

        public async Task<ServiceResult<OpenPostenOverview>> GetOpenPostenOverview(bool forceUpdate = true)
        {
            try
            {
                SetupFormattedErrors("Open posten gegevens", true);

                if (!PermissionChecker.HasPermission(PermissionKey.OpenPosten, PermissionType.View))
                    return new ServiceResult<OpenPostenOverview>
                    {
                        Error = ServiceErrorType.MissingPermission
                    };

                if (!forceUpdate)
                {
                    var backupOpenPostenOverview = _dashboardDao.GetOpenPostenSaldo();
                    if (backupOpenPostenOverview != null)
                    {                        
                        return SuccessResult(_mapper.Map<OpenPostenOverview>(backupOpenPostenOverview));
                    }
                }

                var result = await _dashboardClient.GetSaldoOpenPosten();

                if (result.Success)
                {
                    var openPostenOverview = _mapper.Map<OpenPostenOverview>(result);

                    _dashboardDao.StoreOpenPostenSaldo(openPostenOverview);

                    return SuccessResult(openPostenOverview);
                }                
                
                return DefaultErrorResult<ServiceResult<OpenPostenOverview>>(result);
            }
            catch (EbCommunicationException e)
            {
                // The wording is reset before the exception is handled, using a different phrase
                // and flag than at the start of the try.
                SetupFormattedErrors("de open posten gegevens", false);
                return HandleCommunicationException<ServiceResult<OpenPostenOverview>>(e, "Getting open posten saldo failed");
            }
        }


        

        /// <summary>
        /// forceUpdate is not read: no permission check, store read or store write happens on this
        /// path.
        /// </summary>
        public async Task<ServiceResult<WinstVerliesComparison>> GetWinstVerliesComparison(bool forceUpdate = true)
        {

            try
            {
                SetupFormattedErrors("winst en verlies gegevens", true);

                var result = await _dashboardClient.GetWinstVerliesComparison();
                if (result.Success)
                {
                    return SuccessResult(_mapper.Map<WinstVerliesComparison>(result));
                }

                return DefaultErrorResult<ServiceResult<WinstVerliesComparison>>(result);
            }
            catch (EbCommunicationException e)
            {
                SetupFormattedErrors("de winst en verlies gegevens", false);
                return HandleCommunicationException<ServiceResult<WinstVerliesComparison>>(e, "Getting WinstVerliesComparison failed");
            }
        }


    }
}
