/*
 * Shows a string form field and opens a rich-text editor when tapped. The tap handler resolves the
 * editor wrapper from the MvvmCross container, passes the field's label and current value, and
 * writes back the edited text.
 */
using SOLTALIX.App.Core.Forms;
using SOLTALIX.App.Core.Ui.Controls;
using MvvmCross;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SOLTALIX.App.Core.Ui.Controls.FormControls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RichTextFormField : ContentView,IFormControl
    {
        public static readonly BindableProperty ValueProperty =
            BindableProperty.Create("Value",
                typeof(StringFormField),
                typeof(RichTextFormField),
                null, BindingMode.OneWay, null, null, null, null, null);

        public StringFormField Value
        {
            get => (StringFormField)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        public IFormField FormField => Value;


        public RichTextFormField()
        {
            InitializeComponent();
            // Lets bindings in the XAML content resolve against this control's properties, such as
            // Value.
            ParentContainer.BindingContext = this;
        }

        

        private async void TapGestureRecognizer_Tapped(object sender, System.EventArgs e)
        {
            // Value must already be bound here, since its Label and FormValue are read.
            var data = await Mvx.IoCProvider.Resolve<Wrappers.Interfaces.IRichTextEditorWrapper>()
                .EditRichText(Value.Label, Value.FormValue);
            // A cancelled edit leaves FormValue unchanged.
            if (!data.Cancel)
                Value.FormValue = data.NewValue;
        }
    }
}
