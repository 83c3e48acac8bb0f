/*
 * Declares the modal page for ActiviteitFormViewModel, shown on iOS as a form sheet inside its own
 * new navigation page and closable by swiping down.
 */
using SOLTALIX.App.Core.Ui.Presenters.Attributes;
using SOLTALIX.App.Core.Ui.Views.BaseTypes;
using SOLTALIX.App.Core.Ui.Controls.FormControls;
using SOLTALIX.App.Core.ViewModels.UrenConfiguratie;
using MvvmCross.Forms.Presenters.Attributes;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Syncfusion.SfPdfViewer.XForms;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using SOLTALIX.App.Core.Ui.Controls;

namespace SOLTALIX.App.Core.Ui.Views.UrenConfiguratie
{
    [DesignTimeVisible(false)]
    [ModalPresentation(
        WrapInNavigationPage = true,
        WrapInNewNavigationPage = true,
        ModalPresentationStyle = UIModalPresentationStyle.FormSheet,
        SwipeToDismiss = true)]
    public partial class ActiviteitFormPage : BaseModalPage<ActiviteitFormViewModel>
    {    
        public ActiviteitFormPage()
        {
            // Builds the controls declared in the paired XAML; any element named in that markup
            // stays null until this call has run.
            InitializeComponent();
        }
    }
}
