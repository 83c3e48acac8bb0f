/*
 * Resource dictionary compiled from XAML; the constructor fills it with the entries defined in the
 * markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SOLTALIX.App.Core.Ui.Resources {
	[XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class HelpTexts : ResourceDictionary {
		public HelpTexts() {
			// Without this call, the dictionary would stay empty.
			InitializeComponent();
		}
	}
}
