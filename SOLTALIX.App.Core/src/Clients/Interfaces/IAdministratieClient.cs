/*
 * Contract for listing administraties, with a separate call for the accountant list.
 */
using SOLTALIX.App.Dto;
using System.Threading.Tasks;

namespace SOLTALIX.App.Core.Clients.Interfaces
{
    public interface IAdministratieClient
    {
        Task<AdministratiesResponse> GetAdministraties();
        Task<AccountantAdministratiesResponse> GetAccountantAdministraties();
    }
}
