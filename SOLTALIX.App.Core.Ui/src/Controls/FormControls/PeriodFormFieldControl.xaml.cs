/*
 * Edits a PeriodFormField as a start and end date pair with clear and step buttons. The field
 * comes in through the bindable Value property and is handed to the form as FormField. Tapping a
 * date fills a missing start date with today and opens a picker. Leaving a picker writes its date
 * back through ToUtcDate and, with live validation on, starts validation. The step commands move a
 * period that has both dates set forward or back through Period.
 */
using System;
using SOLTALIX.App.Core.Constants;
using SOLTALIX.App.Core.Extensions;
using SOLTALIX.App.Core.Forms;
using SOLTALIX.App.Core.Models.Filters;
using MvvmCross.Commands;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SOLTALIX.App.Core.Ui.Controls.FormControls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PeriodFormFieldControl : ContentView, IFormControl
    {
        /// Value

        public static readonly BindableProperty ValueProperty = BindableProperty.Create(propertyName: nameof (Value), returnType: typeof (PeriodFormField), declaringType: typeof (PeriodFormFieldControl));

        public PeriodFormField Value
        {
            get
            {
                return (PeriodFormField)GetValue(PeriodFormFieldControl.ValueProperty);
            }
            set
            {
                SetValue(PeriodFormFieldControl.ValueProperty, value);
            }
        }

        /// <summary>
        /// Gives the form the same object as Value under the IFormField interface.
        /// </summary>
        public IFormField FormField
        {
            get
            {
                return Value;
            }
        }

        public MvxCommand ClearStartDateCommand { get; }
        public MvxCommand ClearEndDateCommand { get; }
        public MvxCommand NextPeriodCommand { get; }
        public MvxCommand PreviousPeriodCommand { get; }


        /// <summary>
        /// The commands are built before InitializeComponent, so any XAML bindings to them find
        /// them already set. Every command reads Value, so Value must be bound before a command
        /// runs.
        /// </summary>
        public PeriodFormFieldControl()
        {
            ClearStartDateCommand = new MvxCommand(() => Value.StartDate = null);
            ClearEndDateCommand = new MvxCommand(() => Value.EndDate = null);
            NextPeriodCommand = new MvxCommand(this.SetNextPeriod);
            PreviousPeriodCommand = new MvxCommand(this.SetPreviousPeriod);
            this.InitializeComponent();
            // Only ContentStack binds to the control itself, so the control's own binding context
            // stays free for the parent's binding to Value.
            ContentStack.BindingContext = this;
        }

        private void FromDate_Tapped(object sender, EventArgs e)
        {
            if (Value.StartDate == null)
            {
                // Gives the picker a date to open on when no start date is set yet.
                Value.StartDate = DateTime.Today;
            }
            FromDatePicker.Focus();
        }

        private void ToDate_Tapped(object sender, EventArgs e)
        {
            if (Value.StartDate == null)
            {
                Value.StartDate = DateTime.Today;
            }

            ToDatePicker.Focus();
        }

        

        private void FromDatePicker_OnUnfocused(object sender, FocusEventArgs e)
        {
            Value.StartDate = FromDatePicker.Date.ToUtcDate();
            if (Value.LiveValidation)
            {
                // The returned task is not awaited, so the handler returns before validation
                // finishes.
                Value.Validate(true).ConfigureAwait(false);
            }

        }

        private void ToDatePicker_OnUnfocused(object sender, FocusEventArgs e)
        {
            Value.EndDate = ToDatePicker.Date.ToUtcDate();
            if (Value.LiveValidation)
            {
                Value.Validate(true).ConfigureAwait(false);
            }
        }


        

        private void SetPreviousPeriod()
        {
            if (Value.StartDate.HasValue)
            {
                if (Value.EndDate.HasValue)
                {
                    
                    // Runs only when both dates are set. A null result leaves the field unchanged;
                    // otherwise the whole Period replaces FormValue.
                    var prev = new Period{StartDate = Value.StartDate, EndDate = Value.EndDate}.GetPreviousPeriod();
                    if (prev != null)
                    {
                        Value.FormValue = prev;
                    }
                }
            }
        }

        private void SetNextPeriod()
        {
            if (Value.StartDate.HasValue)
            {
                if (Value.EndDate.HasValue)
                {
                    // Works like SetPreviousPeriod, but moves forward through GetNextPeriod.
                    var next = new Period { StartDate = Value.StartDate, EndDate = Value.EndDate }.GetNextPeriod();
                    if (next != null)
                    {
                        Value.FormValue = next;
                    }
                }
            }
        }
    }
}
