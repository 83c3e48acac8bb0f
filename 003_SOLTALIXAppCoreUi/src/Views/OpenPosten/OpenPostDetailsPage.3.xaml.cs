using SOLTALIX.App.Core.Ui.Presenters.Attributes;
using SOLTALIX.App.Core.Ui.Views.BaseTypes;
using SOLTALIX.App.Core.ViewModels.OpenPosten;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SOLTALIX.App.Core.Ui.Views.OpenPosten {
	[DetailPresentation]
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class OpenPostDetailsPage : BaseContentPage<OpenPostDetailsViewModel> {
		
	}
}
