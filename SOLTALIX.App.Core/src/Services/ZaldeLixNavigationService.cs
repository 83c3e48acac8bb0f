/*
 * Extends the MvvmCross navigation service so that each navigation is checked against the
 * permissions required by the target view model type.
 */
using SOLTALIX.App.Core.ZaldelixPermissions;
using SOLTALIX.App.Core.Models.Enums;
using MvvmCross.Navigation;
using MvvmCross.Navigation.EventArguments;
using MvvmCross.ViewModels;

namespace SOLTALIX.App.Core.Services
{
    public class ZaldeLixNavigationService : MvxNavigationService
    {
        public ZaldeLixNavigationService(IMvxNavigationCache navigationCache, IMvxViewModelLoader viewModelLoader)
            : base(navigationCache, viewModelLoader)
        {
            
        }

        protected override void OnBeforeNavigate(object sender, IMvxNavigateEventArgs e)
        {
            // A failed check throws with the required permissions, so base.OnBeforeNavigate never
            // runs for that navigation.
            if (!PermissionChecker.CheckPermissions(e.ViewModel.GetType(), out var requiredPermissions))
                throw PermissionException.NotGranted(requiredPermissions);

            base.OnBeforeNavigate(sender, e);
        }
    }
}
