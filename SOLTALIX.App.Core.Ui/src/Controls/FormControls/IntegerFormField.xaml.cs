/*
 * Entry control for an IntFormField value that also exposes the value as FormField, so a
 * FormScrollView can locate it. An IntegerInputBehavior on the entry follows AllowNegativeInput
 * and is updated whenever that property changes. On losing focus it starts validation if live
 * validation is on, then calls the field's unfocus callback.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SOLTALIX.App.Core.Ui.Behaviors;
using SOLTALIX.App.Core.Forms;
using SOLTALIX.App.Core.Ui.Extensions;
using Syncfusion.XForms.TextInputLayout;

namespace SOLTALIX.App.Core.Ui.Controls.FormControls
{
    public partial class IntegerFormField : ContentView, IFormControl
    {
        public static readonly BindableProperty ValueProperty =
            BindableProperty.Create(nameof(Value), typeof(IntFormField), typeof(IntegerFormField), null, BindingMode.TwoWay);

        public IntFormField Value
        {
            get => (IntFormField)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        public IFormField FormField => Value;

        public static readonly BindableProperty AllowNegativeInputProperty =
            BindableProperty.Create(nameof(AllowNegativeInput), typeof(bool), typeof(IntegerFormField), true, BindingMode.OneWay, propertyChanged: AllowNegativeInputChanged);

        public bool AllowNegativeInput
        {
            get => (bool)GetValue(AllowNegativeInputProperty);
            set => SetValue(AllowNegativeInputProperty, value);
        }

        private static void AllowNegativeInputChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((IntegerFormField)bindable).SetAllowNegativeInput();
        }

        public IntegerFormField()
        {
            InitializeComponent();

            // Added with the current AllowNegativeInput, which is true by default. Later changes
            // reach the behavior through AllowNegativeInputChanged.
            IntegerEntry.Behaviors.Add(new IntegerInputBehavior { AllowNegativeInput = AllowNegativeInput });

            // Bindings inside ContentStack resolve against this control, for example its Value.
            ContentStack.BindingContext = this;
        }

        private void SetAllowNegativeInput()
        {
            // Updates the existing behavior in place so the entry keeps a single one, and adds one
            // only if none is found.
            var integerInputBehavior = IntegerEntry.GetBehavior<IntegerInputBehavior>();
            if (integerInputBehavior != null)
                integerInputBehavior.AllowNegativeInput = AllowNegativeInput;
            else
                IntegerEntry.Behaviors.Add(new IntegerInputBehavior { AllowNegativeInput = AllowNegativeInput });
        }

        private void IntegerEntry_Unfocused(object sender, FocusEventArgs e)
        {
            // Value must be set before the entry loses focus, because it is read without a null
            // check.
            if (Value.LiveValidation)
            {
                // Validation is not awaited, so OnFieldUnfocused runs without waiting for its
                // result.
                Value.Validate(true).ConfigureAwait(false);
            }

            Value.OnFieldUnfocused?.Invoke();
        }
    }
}
