using SOLTALIX.App.Core.Constants;
using SOLTALIX.App.Core.Constants.Enums;
using SOLTALIX.App.Core.Models.Pickers;
using SOLTALIX.App.Core.Models.View;
using SOLTALIX.App.Core.Services.BaseTypes;
using SOLTALIX.App.Core.Services.Interfaces;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace SOLTALIX.App.Core.Forms.Uren
{
    /// <summary>
    /// Vereenvoudig het gebruik van een PickerItemService voor picker velden aan het Uren Form
    /// </summary>
    public static class UrenFormHelper
    {
        /// <summary>
        /// Opvragen van activiteit pickeritems
        /// </summary>
        /// <param name="showErrorIfUnsuccesfullAction">Wat te doen bij niet succesvolle laden picker items</param>
        /// <param name="forceRefresh"></param>
        /// <returns></returns>
        public static async Task<IEnumerable<IPickerItem>> RefreshActiviteitPickerItems(this IPickerItemService pickerItemService, Action<ServiceResult<IList<PickerItem>>> showErrorIfUnsuccesfullAction, bool forceRefresh = false)
        {
            // Activity items are fetched with the caller's forceRefresh flag, and without endpoint
            // parameters.
            var result = await pickerItemService.GetPickerItems(PickerItemType.Activiteiten, forceRefresh);
            // The callback always gets the result, whether or not it succeeded, so it has to check
            // for failure itself. A null callback is skipped.
            showErrorIfUnsuccesfullAction?.Invoke(result);
            // Whatever Result holds is returned as is, even after a failure.
            return result.Result;
        }

        /// <summary>
        /// Opvragen van medewerker pickeritems
        /// </summary>
        /// <returns></returns>
        public static async Task<IEnumerable<IPickerItem>> RefreshMedewerkers(this IPickerItemService pickerItemService, bool hasMultiUserPermission, Action<ServiceResult<IList<PickerItem>>> showErrorIfUnsuccesfullAction, bool forceRefresh = false)
        {
            // Users without multi-user permission get an empty list, and the service is never
            // called for them.
            if (hasMultiUserPermission)
            {
                var result = await pickerItemService.GetPickerItems(PickerItemType.Users, forceRefresh);
                showErrorIfUnsuccesfullAction?.Invoke(result);
                return result.Result;
            }
            return new List<IPickerItem>();
        }

        /// <summary>
        /// Opvragen van project pickeritems
        /// </summary>
        /// <param name="showErrorIfUnsuccesfullAction">Wat te doen bij niet succesvolle laden picker items</param>
        /// <returns></returns>
        public static async Task<IEnumerable<IPickerItem>> RefreshProjects(this IPickerItemService pickerItemService, bool hasMultiUserPermission, int loggedInUserId, int? selectedUserId, Action<ServiceResult<IList<PickerItem>>> showErrorIfUnsuccesfullAction)
        {
            // By default projects are loaded for the logged-in user.
            int? userId = loggedInUserId;
            // With multi-user permission the selected user is used instead. That value may be
            // null, and no fallback is applied.
            if(hasMultiUserPermission) { userId = selectedUserId; }
            // Project items always force a refresh, because the list depends on the chosen user.
            var result = await pickerItemService.GetPickerItems(PickerItemType.Projecten, true, PickerItemConfig.GetProjectenEndpointParams(userId));
            // This call has no null-conditional, so a null callback throws here.
            showErrorIfUnsuccesfullAction.Invoke(result);
            return result.Result;
        }
    }

}
