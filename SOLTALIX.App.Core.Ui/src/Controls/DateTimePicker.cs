using System;
using System.Globalization;
using SOLTALIX.App.Core.Constants;
using SOLTALIX.App.Core.Extensions;
using Xamarin.Forms;

namespace SOLTALIX.App.Core.Ui.Controls
{
    /// <summary>
    /// An entry for a date with a time. It shows DateTime as dd-MM-yyyy HH:mm in local time; a
    /// text typed in that form sets DateTime (in UTC). On Android the renderer opens a date and
    /// time dialog instead of the keyboard.
    /// </summary>
    public class DateTimePicker : Entry
    {
        public static readonly BindableProperty DateTimeProperty =
            BindableProperty.Create(nameof(DateTime), typeof(DateTime), typeof(DateTimePicker), default(DateTime), BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) => ((DateTimePicker)bindable).Text = ((DateTime)newValue).ToDefaultDateTimeFormat());

        public DateTimePicker()
        {
            TextChanged += OnTextChanged;
        }

        public DateTime DateTime
        {
            get => (DateTime)GetValue(DateTimeProperty);
            set => SetValue(DateTimeProperty, value);
        }

        private void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            // The text DateTime itself wrote leaves it as it is, seconds included.
            if (e.NewTextValue == DateTime.ToDefaultDateTimeFormat())
                return;

            if (DateTime.TryParseExact(e.NewTextValue, AppConstants.Formatting.DefaultDateTimeFormat, CultureInfo.CurrentCulture,
                    DateTimeStyles.AssumeLocal, out var local))
                DateTime = local.ToUtcDateTime();
        }
    }
}
