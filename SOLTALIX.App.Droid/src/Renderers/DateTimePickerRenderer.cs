/*
 * Turns an Entry-based date-time control into a field that opens a custom dialog instead of a
 * keyboard. Gaining focus inflates a layout with a date picker and a time text field. Tapping the
 * time field opens a 24-hour time dialog, and the chosen hour and minute are kept in two fields
 * shared by both dialogs. OK combines the picked date with those fields and writes the result back
 * to the element through ToUtcDateTime, while Cancel leaves the element unchanged.
 */
using System;
using Android.App;
using Android.Content;
using Android.Text;
using Android.Views;
using SOLTALIX.App.Core.Ui.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Java.Util;
using Debug = System.Diagnostics.Debug;
using SOLTALIX.App.Core.Extensions;
using Button = Android.Widget.Button;
using DatePicker = Android.Widget.DatePicker;
using EditText = Android.Widget.EditText;

[assembly: Xamarin.Forms.ExportRenderer(typeof(DateTimePicker), typeof(SOLTALIX.App.Droid.Renderers.DateTimePickerRenderer))]
namespace SOLTALIX.App.Droid.Renderers
{
    public class DateTimePickerRenderer : EntryRenderer, Android.Views.View.IOnTouchListener
    {
        /// <summary>
        /// Hour and minute picked so far, seeded from the element's value each time the dialog
        /// opens and read when OK is tapped.
        /// </summary>
        private int _currentHour = 0;
        private int _currentMinutes = 0;

        private DatePicker _datePicker;
        private EditText _etxtTime;

        private DateTimePicker DateTimePicker => Element as DateTimePicker;

        public DateTimePickerRenderer(Context context) : base(context)
        {

        }

        /// <summary>
        /// Returning false leaves the touch unconsumed, so it still reaches the default handling.
        /// </summary>
        public new bool OnTouch(Android.Views.View v, MotionEvent e)
        {
            return false;
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement == null) return;

            if (Control != null)
            {
                // A null input type stops the soft keyboard from appearing, so focusing the field
                // only opens the dialog.
                Control.InputType = InputTypes.Null;
                Control.FocusChange += Control_FocusChange;
            }
        }

        void Control_FocusChange(object sender, FocusChangeEventArgs e)
        {
            if (e.HasFocus)
            {
                OpenDatePicker();
            }
        }

        private void OpenDatePicker()
        {
            // The stored value is shown in local time, so the pickers match the time the user sees
            // on the device.
            var localDateTime = DateTimePicker.DateTime.ToLocalTime();
            _currentHour = localDateTime.Hour;
            _currentMinutes = localDateTime.Minute;

            Android.Views.View view = Android.Views.View.Inflate(Context, Resource.Layout.datepicker, null);

            AlertDialog alertDialog = new AlertDialog.Builder(Context).Create();

            _etxtTime = view.FindViewById<EditText>(Resource.Id.etxt_time);
            _datePicker = view.FindViewById<DatePicker>(Resource.Id.date_picker);
            Button btnCancel = view.FindViewById<Button>(Resource.Id.btn_cancel);
            Button btnOk = view.FindViewById<Button>(Resource.Id.btn_ok);

            btnCancel.Click += (sender, e) => alertDialog.Dismiss();

            btnOk.Click += (sender, e) =>
            {
                // Seconds are dropped, so a stored 14:30:45 that is saved again comes back as
                // 14:30:00.
                var newDateTime = new DateTime(_datePicker.DateTime.Year, _datePicker.DateTime.Month, _datePicker.DateTime.Day, _currentHour, _currentMinutes, 0);
                DateTimePicker.DateTime = newDateTime.ToUtcDateTime();

                alertDialog.Dismiss();
            };

            UpdateTimeEditText();
            _datePicker.DateTime = localDateTime.Date;

            _etxtTime.Click += (sender, e) => OpenTimePicker();

            alertDialog.SetView(view);
            alertDialog.Show();
            // Focus moves to the dialog view, and the entry gives up focus when the dialog closes,
            // so later taps on the entry can raise focus change again.
            view.RequestFocus();
            alertDialog.DismissEvent += (sender, e) => Control?.ClearFocus();
        }

        private void OpenTimePicker()
        {
            TimePickerDialog timePickerDialog = new TimePickerDialog(Context, (sender, eventArgs) =>
            {
                _currentHour = eventArgs.HourOfDay;
                _currentMinutes = eventArgs.Minute;
                UpdateTimeEditText();
            }, _currentHour, _currentMinutes, true);

            timePickerDialog.Show();
        }

        private void UpdateTimeEditText()
        {
            if (_etxtTime != null)
            {
                // Two-digit padding shows hour 9 and minute 5 as 09:05.
                _etxtTime.Text = string.Format("{0:00}:{1:00}", _currentHour, _currentMinutes);
            }
        }
    }
}
