/*
 * Code-behind for a modal filter page bound to FilterViewModel, which MvvmCross shows on iOS as a
 * swipe-dismissable form sheet inside its own navigation page.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

using SOLTALIX.App.Core.ViewModels.BaseTypes;
using SOLTALIX.App.Core.ViewModels.Utility;
using SOLTALIX.App.Core.Ui.Views.BaseTypes;
using SOLTALIX.App.Core.Ui.Presenters.Attributes;

using MvvmCross.Forms.Presenters.Attributes;

namespace SOLTALIX.App.Core.Ui.Views.UtilityViews
{
    [ModalPresentation(WrapInNewNavigationPage = true, ModalPresentationStyle = UIModalPresentationStyle.FormSheet, SwipeToDismiss = true)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FilterPage : BaseModalPage<FilterViewModel>
    {
        #region  Constructor

        public FilterPage()
        {
            // Builds the controls declared in the compiled XAML, so named elements are not ready
            // until this call returns.
            InitializeComponent();
        }

        #endregion
    }
}
