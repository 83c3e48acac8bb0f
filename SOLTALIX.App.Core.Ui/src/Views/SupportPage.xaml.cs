/*
 * Declares a support page tied to SupportViewModel, which its attributes ask to show modally,
 * wrapped in a new navigation page, as an iOS form sheet that can be swiped away.
 */
using System.ComponentModel;
using SOLTALIX.App.Core.Ui.Presenters.Attributes;
using SOLTALIX.App.Core.Ui.Views.BaseTypes;
using SOLTALIX.App.Core.ViewModels;
using Xamarin.Forms.Xaml;
using XForms = Xamarin.Forms;
using MvvmCross.Forms.Presenters.Attributes;
using XPlatform = Xamarin.Forms.PlatformConfiguration;

namespace SOLTALIX.App.Core.Ui.Views
{

    [DesignTimeVisible(false)]
    [ModalPresentation(
        WrapInNewNavigationPage = true,
        WrapInNavigationPage = true,
        SwipeToDismiss = true,
        ModalPresentationStyle = XPlatform.iOSSpecific.UIModalPresentationStyle.FormSheet
    )]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SupportPage : BaseContentPage<SupportViewModel>
    {
        public SupportPage()
        {
            // Builds the XAML-defined visual tree, compiled at build time; named elements stay
            // null until this runs.
            InitializeComponent();
        }
    }
}
