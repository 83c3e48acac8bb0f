/*
 * Serves the grootboek: a paged overview of GrootboekOverzichtRegelDto lines through
 * PagedClientBase, plus data and saldo lookups for one grootboekrekening by id. The overview and
 * the per-account calls use two different endpoint groups, Grootboek and Grootboekrekeningen.
 */
using System.Threading.Tasks;
using SOLTALIX.App.Core.Clients.BaseTypes;
using SOLTALIX.App.Core.Clients.Interfaces;
using SOLTALIX.App.Core.Constants;
using SOLTALIX.App.Core.Logging.Interfaces;
using SOLTALIX.App.Core.State;
using SOLTALIX.App.Dto;


using SOLTALIX.App.Dto.Interfaces;

namespace SOLTALIX.App.Core.Clients
{
    public class GrootboekClient : PagedClientBase<PagedGrootboekOverzichtDto, GrootboekOverzichtRegelDto>, IGrootboekClient
    {
        public GrootboekClient(ISecureStorage secureStorage, ILogService logService) : base(secureStorage, logService)
        {
        }

        public override Task<PagedGrootboekOverzichtDto> GetItems(IListRequestDto listRequest, string endpoint = null, System.Threading.CancellationToken cancellationToken = default)
        {
            // No PaginationEndpoint override exists in this class, so the overview path is named
            // directly. The endpoint argument is ignored.
            return Post<IListRequestDto, PagedGrootboekOverzichtDto>(listRequest, Endpoints.Grootboek.Overzicht, cancellationToken: cancellationToken, addCulture: false);
        }

        public Task<GrootboekDto> GetGrootboekData(int id)
        {
            return Get<GrootboekDto>($"{Endpoints.Grootboekrekeningen.Rest}/{id}");
        }

        public Task<SaldoDetailsDto> GetGrootboekSaldo(int id)
        {
            // For id 5, this requests the Grootboekrekeningen REST path followed by "/5/saldo".
            return Get<SaldoDetailsDto>($"{Endpoints.Grootboekrekeningen.Rest}/{id}/saldo");
        }
    }
}
