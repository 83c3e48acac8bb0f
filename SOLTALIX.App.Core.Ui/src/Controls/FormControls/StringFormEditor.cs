using SOLTALIX.App.Core.Forms;
using SOLTALIX.App.Core.Ui.Converters;
using Xamarin.Forms;

namespace SOLTALIX.App.Core.Ui.Controls.FormControls
{
    /// <summary>
    /// A multi-line text field for a FormField&lt;string&gt;: label, editor, hint and error text,
    /// as StringEntryFormField is for one line.
    /// </summary>
    public class StringFormEditor : ContentView, IFormControl
    {
        public static readonly BindableProperty ValueProperty =
            BindableProperty.Create(nameof(Value), typeof(FormField<string>), typeof(StringFormEditor), defaultBindingMode: BindingMode.TwoWay);

        public StringFormEditor()
        {
            var label = new Label();
            label.SetBinding(Label.TextProperty, "Value.Label");

            var editor = new EbEditor();
            editor.SetBinding(Editor.TextProperty, "Value.FormValue");
            editor.Unfocused += Editor_Unfocused;

            var hintLabel = new Label();
            hintLabel.SetBinding(Label.TextProperty, "Value.HintLabel");

            var errorLabel = new Label();
            errorLabel.SetDynamicResource(StyleProperty, "ErrorLabelStyle");
            errorLabel.SetBinding(Label.TextProperty, "Value.ErrorText");
            errorLabel.SetBinding(IsVisibleProperty, new Binding("Value.Valid", converter: new InverseBooleanConverter()));

            // Bindings resolve against this control, so the page's binding context stays free for
            // the binding that supplies Value.
            Content = new StackLayout
            {
                Spacing = 4,
                BindingContext = this,
                Children = { label, editor, hintLabel, errorLabel }
            };
        }

        public FormField<string> Value
        {
            get => (FormField<string>)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        public IFormField FormField => Value;

        private void Editor_Unfocused(object sender, FocusEventArgs e)
        {
            if (Value == null)
                return;

            // Not awaited, as in the other form fields: leaving the field is not held up.
            if (Value.LiveValidation)
                Value.Validate(true).ConfigureAwait(false);
            Value.OnFieldUnfocused?.Invoke();
        }
    }
}
