/*
 * Decides the first screen at app start. Startup first clears stored app state, then the base
 * startup navigates either to pincode validation or to the login screen, depending on whether
 * pincode login is available.
 */
using System.Threading.Tasks;
using SOLTALIX.App.Core.Services.Interfaces;
using SOLTALIX.App.Core.Utils;
using SOLTALIX.App.Core.ViewModels.Auth;
using MvvmCross;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;

namespace SOLTALIX.App.Core
{
    public class AppStart : MvxAppStart
    {
        private readonly IUserService _userService;

        public AppStart(IMvxApplication app, IMvxNavigationService mvxNavigationService, IUserService userService) : base(app, mvxNavigationService)
        {
            _userService = userService;
        }

        /// <summary>
        /// The wipe runs before base.ApplicationStartup, which performs the first navigation, so
        /// the first view model starts only after memory and cache are cleared.
        /// </summary>
        protected override Task<object> ApplicationStartup(object hint = null)
        {
            Mvx.IoCProvider.Resolve<IAppStateService>().WipeMemoryAndCache();

            return base.ApplicationStartup(hint);
        }

        // geef hier aan naar welke viewmodel er genavigeerd dient te worden bij het opstarten van de app.
        protected override async Task NavigateToFirstViewModel(object hint = null)
        {
            // With a pincode available, the saved environment is loaded before navigating, and the
            // pincode screen opens in validate mode with biometrics activated on appear. Otherwise
            // the login screen opens with default parameters.
            if (await _userService.IsPincodeLoginAvailable())
            {
                EnvironmentHelper.LoadSelectedEnvironment();
                await NavigationService.Navigate<PincodeViewModel, PincodeViewModel.Params>(new PincodeViewModel.Params { PincodeViewType = PincodeViewModel.PincodeViewType.Validate, ActivateBiometricOnAppear = true});
            }
            else
            {
                await NavigationService.Navigate<LoginViewModel, LoginViewModel.Parameter>(new LoginViewModel.Parameter());
            }
        }
    }
}
