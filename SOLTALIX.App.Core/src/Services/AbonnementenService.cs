/*
 * Answers whether a relatie has any abonnement with incasso by asking the client for a count, and
 * is true only when the call succeeds and the count is above zero. A failed response is logged and
 * a communication exception goes to the base handler. In both cases the method falls through to
 * false.
 */
using System.Threading.Tasks;
using SOLTALIX.App.Core.Clients.Interfaces;
using SOLTALIX.App.Core.Exceptions;
using SOLTALIX.App.Core.Logging.Interfaces;
using SOLTALIX.App.Core.Services.BaseTypes;
using SOLTALIX.App.Core.Services.Interfaces;
using SOLTALIX.App.Dto;

namespace SOLTALIX.App.Core.Services
{
    public class AbonnementenService : ServiceBase, IAbonnementenService
    {
        private readonly IAbonnementenClient _client;
        private readonly ILogService _logService;

        public AbonnementenService(IAbonnementenClient client, ILogService logService)
        {
            _client = client;
            _logService = logService;
        }

        public async Task<bool> HasAbonnementWithIncasso(int relatieId)
        {
            SetupFormattedErrors("Abonnementen", false);
            try
            {
                var response = await _client.GetAbonnementWithIncassoCountForRelatie(relatieId);
                if (response.Success)
                {
                    return response.AbonnementWithIncassoCount > 0;
                }
                
                _logService.Error(this, $"Error while getting abonnementen with incasso: {response.Error?.Message ?? "Unknown"}", null, nameof(HasAbonnementWithIncasso));
                
            }
            catch (EbCommunicationException e)
            {
                // The handler's result is discarded, so a communication failure also ends in the
                // false below.
                HandleCommunicationException<ServiceResult>(e);
            }

            return false;
        }
    }
}
