/*
 * Reads three dashboard figures with parameterless Get calls to fixed endpoints: the saldo of
 * betalingsmiddelen, the saldo of open posten and a winst/verlies comparison. Each call returns
 * its own summary DTO, and no state is kept between calls.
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
    public class DashboardClient : ClientBase, IDashboardClient
    {
        /// <summary>
        /// Replaces the base request timeout with 300 for every call made by this client; the unit
        /// is whatever ClientBase uses for RequestTimeout.
        /// </summary>
        protected override int RequestTimeout => 300;

        public DashboardClient(ISecureStorage secureStorage, ILogService logService) : base(secureStorage, logService)
        {
        }

        public Task<SaldoBetalingsMiddelenOverviewDto> GetSaldoBetalingsmiddelen()
        {
            return Get<SaldoBetalingsMiddelenOverviewDto>(Endpoints.Dashboard.SaldoBetalingsmiddelen);
        }

        public Task<OpenPostenSaldoOverviewDto> GetSaldoOpenPosten()
        {
            return Get<OpenPostenSaldoOverviewDto>(Endpoints.Dashboard.SaldoOpenPosten);
        }

        public Task<WinstVerliesComparisonDto> GetWinstVerliesComparison()
        {
            return Get<WinstVerliesComparisonDto>(Endpoints.Dashboard.WinstVerlies);
        }
    }
}
