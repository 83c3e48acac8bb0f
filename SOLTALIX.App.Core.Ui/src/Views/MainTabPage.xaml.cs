/*
 * Presents the main view model as the root tabbed page and tells a tab's view model when that tab
 * becomes selected.
 */
using SOLTALIX.App.Core.ViewModels;
using SOLTALIX.App.Core.ViewModels.BaseTypes;

using MvvmCross.Forms.Presenters.Attributes;
using MvvmCross.Forms.Views;

using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;

using TabbedPage = Xamarin.Forms.TabbedPage;

namespace SOLTALIX.App.Core.Ui.Views
{
    [MvxTabbedPagePresentation(TabbedPosition.Root, WrapInNavigationPage = false, NoHistory = true)]
    [System.ComponentModel.DesignTimeVisible(false)]
    public partial class MainTabPage : MvxTabbedPage<MainTabViewModel>
    {
        public MainTabPage()
        {
            InitializeComponent();

            // Swipe paging on Android is turned off, so the user moves between tabs by selecting
            // them rather than swiping.
            On<Android>().SetIsSwipePagingEnabled(false);
        }

        /// <summary>
        /// Every cast in the chain is null-conditional. Nothing is called unless the current tab is
        /// a NavigationPage whose root page is an MvxContentPage with a view model that implements
        /// ITabViewModel.
        /// </summary>
        protected override void OnCurrentPageChanged()
        {
            base.OnCurrentPageChanged();

            (((CurrentPage as NavigationPage)?.RootPage as MvxContentPage)?.ViewModel as ITabViewModel)?.OnTabSelected();
        }
    }
}
