/*
 * Base for tab pages. Once the view model is set, it takes the tab icon from the bindable
 * AppViewType. On first appearance inside a NavigationPage under a tabbed presentation attribute,
 * it copies the view model's tab and navigation bar titles onto that navigation page and its root
 * page.
 */
using SOLTALIX.App.Core.Constants;
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Core.ViewModels.BaseTypes;
using MvvmCross.Forms.Presenters.Attributes;
using Xamarin.Forms;

namespace SOLTALIX.App.Core.Ui.Views.BaseTypes
{
    public class BaseTabPage<TViewModel> : BaseContentPage<TViewModel> where TViewModel : BaseViewModel, ITabViewModel
    {
        #region Bindable

        /// <summary>
        /// The view type used to determine the tab icon.
        /// </summary>
        public AppView? AppViewType
        {
            get { return (AppView?)GetValue(AppViewTypeProperty); }
            set { SetValue(AppViewTypeProperty, value); }
        }
        public static readonly BindableProperty AppViewTypeProperty =
            BindableProperty.Create("AppViewType", typeof(AppView?), typeof(BaseTabPage<TViewModel>), null);

        #endregion Bindable

        protected override void OnViewModelSet()
        {
            base.OnViewModelSet();

            // Runs only when the view model is set, so the icon stays unset when AppViewType is
            // null at that time, and a later value does not change it.
            if (AppViewType.HasValue)
            {
                IconImageSource = AppViewSettings.GetIconNameForView(AppViewType.Value);
            }
        }

        protected override void OnAppearing()
        {
            // Checked before base.OnAppearing, which clears FirstTimeAppearing.
            if (FirstTimeAppearing)
            {
                if (Parent is NavigationPage navigationPage && ViewModel.PresentationAttribute is MvxTabbedPagePresentationAttribute)
                {
                    // The tab label comes from the wrapping NavigationPage, and the bar title
                    // comes from its root page.
                    navigationPage.Title = ViewModel.TabTitle;
                    navigationPage.RootPage.Title = ViewModel.NavigationBarTitle;
                }
            }

            base.OnAppearing();
        }
    }
}
