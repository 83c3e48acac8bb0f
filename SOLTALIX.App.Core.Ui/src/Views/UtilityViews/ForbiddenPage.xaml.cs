/*
 * Declares the Xamarin.Forms page bound to ForbiddenViewModel, which MvvmCross shows without a
 * navigation-page wrapper and without keeping it in navigation history.
 */
using System.ComponentModel;
using SOLTALIX.App.Core.ViewModels.Utility;
using MvvmCross.Forms.Presenters.Attributes;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SOLTALIX.App.Core.Ui.Views.UtilityViews
{
    [DesignTimeVisible(false)]
    [MvxContentPagePresentation(WrapInNavigationPage = false, NoHistory = true)]
    public partial class ForbiddenPage : BaseTypes.BaseContentPage<ForbiddenViewModel>
    {
        public ForbiddenPage()
        {
            // Loads the page's XAML markup, so named elements from the XAML exist only after this
            // call.
            InitializeComponent();
        }
	}
}
