/*
 * Code-behind for a XAML-compiled Frame control whose constructor only loads its markup.
 */
using SOLTALIX.App.Core.Observables.Widgets;
using Xamarin.CommunityToolkit.ValueConverters;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Button = Xamarin.Forms.Button;

namespace SOLTALIX.App.Core.Ui.Controls.Widgets {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SaldoControl: Frame {
		public SaldoControl() {
			// Builds the elements declared in the compiled XAML, so the frame has its content.
			InitializeComponent();
		}
	}
}
