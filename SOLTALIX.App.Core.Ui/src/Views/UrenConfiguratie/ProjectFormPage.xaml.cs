/*
 * Code-behind for a XAML page bound to ProjectFormViewModel, whose attribute asks for modal
 * display as an iOS form sheet in a new navigation page, closable by swipe.
 */
using SOLTALIX.App.Core.Ui.Controls.FormControls;
using SOLTALIX.App.Core.Ui.Presenters.Attributes;
using SOLTALIX.App.Core.Ui.Views.BaseTypes;
using SOLTALIX.App.Core.ViewModels.UrenConfiguratie;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace SOLTALIX.App.Core.Ui.Views.UrenConfiguratie {
  [DesignTimeVisible(false)]
  [ModalPresentation(WrapInNavigationPage = true, WrapInNewNavigationPage = true, ModalPresentationStyle = UIModalPresentationStyle.FormSheet, SwipeToDismiss = true)]
  public partial class ProjectFormPage : BaseModalPage<ProjectFormViewModel> {
    public ProjectFormPage() {
      // Builds the controls declared in the XAML, so it must run before any named element is used.
      InitializeComponent();
    }
  }
}
