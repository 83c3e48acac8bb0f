/*
 * Extends IRelatieServiceBase with three asynchronous lookups: a KvK search by term, a KvK
 * vestiging address and an address by postcode and huisnummer, each wrapped in a ServiceResult.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Services.BaseTypes;
using SOLTALIX.App.Dto;

namespace SOLTALIX.App.Core.Services.Interfaces
{
    /// <summary>
    /// RelatieService
    /// </summary>
    public interface IRelatieService : IRelatieServiceBase
    {
        Task<ServiceResult<IList<KvkCompanyDto>>> KvkSearch(string searchTerm);

        Task<ServiceResult<KvkAdresDto>> GetKvkVestigingAdres(string vestigingNummer);

        /// <summary>
        /// huisnummer is typed as a string, not as an int.
        /// </summary>
        Task<ServiceResult<Adres>> GetAddress(string postcode, string huisnummer);
    }
}
