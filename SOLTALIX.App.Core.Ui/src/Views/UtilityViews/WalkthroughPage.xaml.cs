/*
 * Defines the page for WalkthroughViewModel, which MvvmCross wraps in a navigation page and keeps
 * out of navigation history, so going back cannot return to it.
 */
using SOLTALIX.App.Core.Ui.Views.BaseTypes;
using SOLTALIX.App.Core.ViewModels.Utility;
using MvvmCross.Forms.Presenters.Attributes;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SOLTALIX.App.Core.Ui.Views.UtilityViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [MvxContentPagePresentation(WrapInNavigationPage = true, NoHistory = true)]
    public partial class WalkthroughPage : BaseModalPage<WalkthroughViewModel>
    {
        public WalkthroughPage()
        {
            // Builds the controls declared in the page's XAML; any named elements stay null until
            // this call runs.
            InitializeComponent();
        }
    }
}
