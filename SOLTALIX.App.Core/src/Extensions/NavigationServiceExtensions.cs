using System.Linq;
using System.Threading.Tasks;
using SOLTALIX.App.Core.Constants;
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Core.Services.Interfaces;
using SOLTALIX.App.Core.Utils;
using SOLTALIX.App.Core.ViewModels;
using MvvmCross;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;

namespace SOLTALIX.App.Core.Extensions
{
    /// <summary>
    /// Navigation the app does in more than one place: modals (the flags are those of
    /// NavigationConstants.ModalPageBundle, which replaces the page's own presentation attribute),
    /// the tab container and the views of the app menu.
    /// </summary>
    public static class NavigationServiceExtensions
    {
        public static Task NavigateAsModal<TViewModel>(this IMvxNavigationService navigationService,
            bool wrapInNavigationPage = true, bool wrapInNewNavigationPage = true, bool noHistory = false, bool swipeToDismiss = false)
            where TViewModel : IMvxViewModel
        {
            return navigationService.Navigate<TViewModel>(
                NavigationConstants.ModalPageBundle(wrapInNavigationPage, wrapInNewNavigationPage, noHistory, swipeToDismiss));
        }

        public static Task NavigateAsModal<TViewModel, TParameter>(this IMvxNavigationService navigationService, TParameter parameter,
            bool wrapInNavigationPage = true, bool wrapInNewNavigationPage = true, bool noHistory = false, bool swipeToDismiss = false)
            where TViewModel : IMvxViewModel<TParameter>
        {
            return navigationService.Navigate<TViewModel, TParameter>(parameter,
                NavigationConstants.ModalPageBundle(wrapInNavigationPage, wrapInNewNavigationPage, noHistory, swipeToDismiss));
        }

        /// <summary>
        /// Shows the main tab page, then one tab per view of the user's tab settings in their
        /// order.
        /// </summary>
        public static async Task NavigateToTabContainer(this IMvxNavigationService navigationService)
        {
            await navigationService.Navigate<MainTabViewModel>();

            var tabViews = Mvx.IoCProvider.Resolve<ISettingsService>().GetUserTabSettings().TabViews.OrderBy(t => t.TabPosition);
            foreach (var tabView in tabViews)
            {
                await navigationService.Navigate(AppViewSettings.GetViewModelForView(tabView.View), NavigationConstants.TabPageBundle());
            }
        }

        /// <summary>
        /// Selects the view's tab when it is one; otherwise selects the Meer tab, which hosts the
        /// views of the menu, and opens the view there as the menu does.
        /// </summary>
        public static async Task NavigateToAppView(this IMvxNavigationService navigationService, AppView appView)
        {
            var viewModelType = AppViewSettings.GetViewModelForView(appView);
            var isTab = Mvx.IoCProvider.Resolve<ISettingsService>().GetUserTabSettings().TabViews.Any(t => t.View == appView);
            if (isTab)
                await navigationService.ChangePresentation(new PresentationHintWithParameter(viewModelType, null));
            else
            {
                await navigationService.ChangePresentation(new PresentationHintWithParameter(typeof(MeerTabViewModel), null));
                await navigationService.Navigate(viewModelType);
            }
        }

        public static Task PopModalStack(this IMvxNavigationService navigationService)
        {
            return navigationService.ChangePresentation(new PopModalStackPresentationHint());
        }
    }
}
