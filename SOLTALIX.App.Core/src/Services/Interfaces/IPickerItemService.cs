/*
 * Declares asynchronous lookups that return PickerItem lists, selected by PickerItemType or by
 * MutatieSoort, each wrapped in a ServiceResult that the caller checks before reading the list.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using SOLTALIX.App.Core.Constants.Enums;
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Core.Models.Pickers;
using SOLTALIX.App.Core.Services.BaseTypes;

namespace SOLTALIX.App.Core.Services.Interfaces
{
    public interface IPickerItemService
    {
        /// <summary>
        /// When a caller passes only the type, forceRefresh defaults to false and endpointParams to
        /// null.
        /// </summary>
        Task<ServiceResult<IList<PickerItem>>> GetPickerItems(PickerItemType type, bool forceRefresh = false, string endpointParams = null);
        Task<ServiceResult<IList<PickerItem>>> SearchPickerItems(PickerItemType type, string query);
        Task<ServiceResult<IList<PickerItem>>> SearchMutatieGrootboekRekeningen(MutatieSoort mutatieSoort, string query);
        Task<ServiceResult<IList<PickerItem>>> SearchMutatieGrootboekTegenRekeningen(MutatieSoort mutatieSoort, string query);
    }
}
