/*
 * Declares the Relatie operations built on IPaginatedServiceBase<Relatie>: details, create, update
 * and delete, reading and writing mailing lists, and fetching next-code data.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Core.Services.BaseTypes;
using SOLTALIX.App.Dto.Interfaces;

namespace SOLTALIX.App.Core.Services.Interfaces
{
    public interface IRelatieServiceBase : IPaginatedServiceBase<Relatie>
    {
        Task<ServiceResult<Relatie>> GetDetails(int relatieId);

        /// <summary>
        /// This member is synchronous and returns a Relatie directly, with no ServiceResult
        /// wrapper.
        /// </summary>
        Relatie GetItemByIdFromStorage(int id);

        Task<ServiceResult<Relatie>> Create(Relatie relatieToCreate, IEnumerable<MailingLijst> mailingLijst, bool addToDao);

        Task<ServiceResult<Relatie>> Update(Relatie relatieToUpdate, bool machtigingDoorvoeren);

        /// <summary>
        /// Returns a named tuple of a code and a BedrijfParticulier value, not wrapped in a
        /// ServiceResult.
        /// </summary>
        Task<(string code, BedrijfParticulier bedrijfParticulier)> GetNextData();

        /// <summary>
        /// Returns the non-generic ServiceResult, so it carries only the outcome and no item.
        /// </summary>
        Task<ServiceResult> Delete(int id);

        Task<ServiceResult<IList<MailingLijst>>> GetMailingLijsten(int relatieId);

        Task<ServiceResult> UpdateMailinglijst(int relatieId, IEnumerable<MailingLijst> mailingLijst);
    }
}
