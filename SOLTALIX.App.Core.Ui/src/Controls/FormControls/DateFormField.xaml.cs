/*
 * Shows a date form field that two-way binds its value to either a date picker or a date-and-time
 * picker, chosen by whether the field has a time component. Assigning Value binds the matching
 * picker. Tapping fills an empty value with today and opens that picker. Losing focus writes the
 * picker's value back as UTC and can trigger validation.
 */
using System;
using SOLTALIX.App.Core.Constants;
using SOLTALIX.App.Core.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SOLTALIX.App.Core.Ui.Controls.FormControls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DateFormField : IFormControl
    {
        /// <summary>
        /// Each assignment calls BindFormValue, so no picker is bound until Value is set.
        /// </summary>
        public static readonly BindableProperty ValueProperty = BindableProperty.Create(
            "Value", typeof(Forms.DateFormField), typeof(DateFormField),
            defaultBindingMode: BindingMode.OneWay, propertyChanged: ValuePropertyChanged);

        public Forms.DateFormField Value
        {
            get => (Forms.DateFormField)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        public Forms.IFormField FormField => Value;

        public MvvmCross.Commands.MvxCommand ClearDateCommand { get; }

        private static void ValuePropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            ((DateFormField)bindable).BindFormValue();
        }

        public DateFormField()
        {
            ClearDateCommand = new MvvmCross.Commands.MvxCommand(ClearDate);
            InitializeComponent();
            // Bindings inside the stack resolve against this control, which is how the path
            // "Value.FormValue" reaches the form field.
            ContentStack.BindingContext = this;
        }

        private void ClearDate()
        {
            Value.FormValue = default(DateTime?);
        }

        private void Date_Tapped(object sender, EventArgs e)
        {
            var dateField = Value;
            if (!dateField.FormValue.HasValue)
            {
                // Seeding today gives the picker a value to show when it opens.
                dateField.FormValue = DateTime.Today;
            }
            if (Value.HasTimeComponent)
            {
                DateTimePicker.Focus();
            }
            else
            {
                DatePicker.Focus();
            }
        }
        private void DatePicker_OnUnfocused(object sender, FocusEventArgs e)
        {
            Value.FormValue = DatePicker.Date.ToUtcDate();
            if (Value.LiveValidation)
            {
                // Validation is started without being awaited, so the handler returns before it
                // finishes.
                Value.Validate(true).ConfigureAwait(false);
            }
        }

        private void DateTimePicker_OnUnfocused(object sender, FocusEventArgs e)
        {
            Value.FormValue = DateTimePicker.DateTime.ToUtcDateTime();
            if (Value.LiveValidation)
            {
                Value.Validate(true).ConfigureAwait(false);
            }
        }

        private void BindFormValue()
        {
            var bindValue = "Value.FormValue";
            // Only one picker is bound per call, and the other gets no binding here.
            if (Value.HasTimeComponent)
            {
                DateTimePicker.SetBinding(Controls.DateTimePicker.DateTimeProperty, bindValue, BindingMode.TwoWay);
            }
            else
            { 
                DatePicker.SetBinding(Xamarin.Forms.DatePicker.DateProperty, bindValue, BindingMode.TwoWay);
            }
        }
    }
}
