/*
 * A modal page for FileFormViewModel whose layout is compiled XAML, marked to open as an iOS form
 * sheet inside its own navigation page that can be swiped to dismiss.
 */
using System.ComponentModel;

using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

using SOLTALIX.App.Core.ViewModels.Bestanden;
using SOLTALIX.App.Core.Ui.Views.BaseTypes;
using SOLTALIX.App.Core.Ui.Presenters.Attributes;

namespace SOLTALIX.App.Core.Ui.Views.Bestanden
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [DesignTimeVisible(false)]
    [ModalPresentation(WrapInNewNavigationPage = true, ModalPresentationStyle = UIModalPresentationStyle.FormSheet, SwipeToDismiss = true)]
    public partial class FileFormPage : BaseModalPage<FileFormViewModel>
    {
        public FileFormPage()
        {
            // Builds the XAML-declared controls, which exist only after this call.
            InitializeComponent();
        }
    }
}
