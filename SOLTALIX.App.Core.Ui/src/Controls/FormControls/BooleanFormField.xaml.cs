/*
 * Displays a tappable boolean form control whose two-way bindable Value holds a FormField<bool>.
 * Each tap on the layout flips that field's FormValue, and FormField exposes the same object
 * through IFormControl.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SOLTALIX.App.Core.Ui.Controls.FormControls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BooleanFormField : ContentView, IFormControl
    {
        public BooleanFormField()
        {
            InitializeComponent();

            // Points the inner layout's bindings at this control, so the XAML binds to Value
            // rather than to the inherited context.
            ContentStack.BindingContext = this;
        }

        public static readonly BindableProperty ValueProperty = BindableProperty.Create(propertyName: nameof(Value), returnType: typeof(Forms.FormField<bool>), declaringType: typeof(BooleanFormField), defaultBindingMode: BindingMode.TwoWay);

        public Forms.FormField<bool> Value
        {
            get { return (Forms.FormField<bool>)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public Forms.IFormField FormField
        {
            get { return Value; }
        }

        private void StackLayout_Tapped(object sender, EventArgs e)
        {
            Value.FormValue = !Value.FormValue;
        }
    }
}
