using SOLTALIX.App.Core.Forms;
using SOLTALIX.App.Core.Ui.Presenters.Attributes;
using SOLTALIX.App.Core.Ui.Views.BaseTypes;
using SOLTALIX.App.Core.ViewModels.Relaties;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SOLTALIX.App.Core.Ui.Views.Relaties
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	[DesignTimeVisible(false)]
    [ModalPresentation(WrapInNavigationPage = true, ModalPresentationStyle = Xamarin.Forms.PlatformConfiguration.iOSSpecific.UIModalPresentationStyle.FormSheet, SwipeToDismiss = true)]
	public partial class RelatieFormPage : BaseModalPage<RelatieFormViewModel>
	{
	}
}
