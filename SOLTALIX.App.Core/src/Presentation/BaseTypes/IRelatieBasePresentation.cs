/*
 * Extends the list contract for relations with search, an inactive-members switch and custom
 * fields. It adds create, update and delete, mailing-list membership, and opening the add and edit
 * screens.
 */
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Core.ViewModels.Relaties;
using SOLTALIX.App.Core.Services.BaseTypes;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace SOLTALIX.App.Core.Presentation.BaseTypes
{
    public interface IRelatieBasePresentation : IListPresentation<Relatie>
    {
        string SearchTerm { get; set; }
        bool IncludeInactieveLeden { get; set; }
        IList<RelatieCustomField> CustomFields { get; }

        /// <summary>
        /// updateFromBackendIfNeeded defaults to true, so a plain call allows a backend update.
        /// </summary>
        Task<ServiceResult<Relatie>> GetFromCache(int id, bool updateFromBackendIfNeeded = true);
        Task<ServiceResult<Relatie>> Create(Relatie relatie, IEnumerable<MailingLijst> mailingList);
        Task<(string, BedrijfParticulier)> GetNextData();
        Task AddRelatie(bool isLid);
        Task OpenEdit(RelatieFormViewModel.Parameter parameter);
        Task<ServiceResult> Update(Relatie relatie, bool machtigingDoorvoeren);
        /// <summary>
        /// Deletes one Relatie, beside the inherited Delete for a list of selected objects.
        /// </summary>
        Task<ServiceResult> Delete(Relatie relatie);
        Task<ServiceResult<IList<MailingLijst>>> GetMailingLijsten(int relatieId);
        Task<ServiceResult> UpdateMailingLijst(int relatieId, IEnumerable<MailingLijst> mailingList);
    }
}
