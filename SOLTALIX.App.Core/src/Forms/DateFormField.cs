/*
 * Holds an optional date, shows it as a date-only or date-and-time string depending on
 * HasTimeComponent, and allows clearing only when no validator marks the field required and a
 * value is set.
 */
namespace SOLTALIX.App.Core.Forms
{
    using SOLTALIX.App.Core.Extensions;
    using System;
    using System.Linq;

    public class DateFormField : FormField<DateTime?>
    {
        public bool HasTimeComponent { get; set; }

        public string DateAsString => HasTimeComponent
                                    ? FormValue?.ToDefaultDateTimeFormat()
                                    : FormValue?.ToDefaultDateFormat();

        /// <summary>
        /// A required validator blocks clearing even when a value is present, and an empty field
        /// cannot be cleared again.
        /// </summary>
        public bool CanClear => !Validators.Any(v => v.IsRequiredValidator) && FormValue.HasValue;

        /// <summary>
        /// Bound views are told that CanClear and DateAsString changed before the base change
        /// handling runs.
        /// </summary>
        protected override void ValueChanged()
        {
            RaisePropertyChanged(nameof(CanClear));
            RaisePropertyChanged(nameof(DateAsString));
            base.ValueChanged();
        }
    }
}
