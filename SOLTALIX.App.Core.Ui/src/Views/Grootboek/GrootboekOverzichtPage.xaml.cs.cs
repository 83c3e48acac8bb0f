/*
 * Code-behind for a compiled-XAML Xamarin.Forms page, typed to GrootboekOverzichtViewModel through
 * BaseContentPage.
 */
using SOLTALIX.App.Core.Ui.Views.BaseTypes;
using SOLTALIX.App.Core.Ui.Presenters.Attributes;
using SOLTALIX.App.Core.ViewModels.Grootboek;
using Xamarin.Forms.Xaml;

namespace SOLTALIX.App.Core.Ui.Views.Grootboek
{
	[DetailPresentation]
    [XamlCompilation(XamlCompilationOptions.Compile)] 
	public partial class GrootboekOverzichtPage : BaseContentPage<GrootboekOverzichtViewModel>
	{
		public GrootboekOverzichtPage()
		{
			// Builds the controls declared in XAML; named elements stay null until this runs.
			InitializeComponent();
		}
    }
}
