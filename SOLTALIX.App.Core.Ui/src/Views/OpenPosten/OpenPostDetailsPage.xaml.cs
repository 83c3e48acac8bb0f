/*
 * Details page for an open-post view model: it loads its compiled XAML, then gives the Aanmaningen
 * layout a template that builds each item's view through CreateAanmaningView.
 */
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.ViewModels.OpenPosten;
using SOLTALIX.App.Core.Ui.Presenters.Attributes;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SOLTALIX.App.Core.Ui.Views.BaseTypes;

namespace SOLTALIX.App.Core.Ui.Views.OpenPosten
{   
	[DetailPresentation]
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class OpenPostDetailsPage: BaseContentPage<OpenPostDetailsViewModel>
	{
		public OpenPostDetailsPage()
		{
			
			InitializeComponent ();
			// This must follow InitializeComponent, which loads the XAML, so that Aanmaningen
			// exists before its template is set.
			BindableLayout.SetItemTemplate(Aanmaningen, new DataTemplate(CreateAanmaningView));

        }
    }
}
