/*
 * Declares the page for DirectoryFormViewModel, whose modal presentation settings (new navigation
 * page, iOS form sheet, swipe to dismiss) come from its attributes rather than code.
 */
using System.ComponentModel;
using SOLTALIX.App.Core.Ui.Presenters.Attributes;
using SOLTALIX.App.Core.ViewModels.Bestanden;
using SOLTALIX.App.Core.Ui.Views.BaseTypes;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SOLTALIX.App.Core.Ui.Views.Bestanden
{
    [DesignTimeVisible(false)]
    [ModalPresentation(WrapInNewNavigationPage = true, ModalPresentationStyle = Xamarin.Forms.PlatformConfiguration.iOSSpecific.UIModalPresentationStyle.FormSheet, SwipeToDismiss = true)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DirectoryFormPage : BaseModalPage<DirectoryFormViewModel>
    {
        public DirectoryFormPage()
        {
            // Builds the controls from the page's XAML, which is compiled at build time because of
            // XamlCompilation.
            InitializeComponent();
        }
    }
}
