/*
 * Backs a compiled XAML resource dictionary whose entries load when an instance is constructed.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SOLTALIX.App.Core.Ui.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FormPageTemplates : ResourceDictionary
    {
        /// <summary>
        /// InitializeComponent fills this dictionary from its paired XAML markup.
        /// </summary>
        public FormPageTemplates() => InitializeComponent();
    }
}
