/*
 * Contract for reading the abonnement of one relatie, together with its incasso count, by relatie
 * id.
 */
using SOLTALIX.App.Dto;
using System.Threading.Tasks;

namespace SOLTALIX.App.Core.Clients.Interfaces
{
    public interface IAbonnementenClient
    {
        Task<AbonnementWithIncassoCountResponseDto> GetAbonnementWithIncassoCountForRelatie(int relatieId);
    }
}
