/*
 * Wraps a Period value as two separately bindable dates. The StartDate and EndDate setters push
 * changes into FormValue, creating a Period when the first date is set and clearing it to null
 * once both are empty. ValueChanged copies the dates back out of FormValue and raises every
 * dependent property, so the two views stay in step whichever side is changed.
 */
using System;
using SOLTALIX.App.Core.Extensions;
using SOLTALIX.App.Core.Models.Filters;

namespace SOLTALIX.App.Core.Forms
{
    public class PeriodFormField : FormField<Period>
    {
        private DateTime? _startDate;
        private DateTime? _endDate;
        private string _startDateLabel;
        private string _endDateLabel;

        public DateTime? StartDate
        {
            get => _startDate;
            set
            {
                // SetProperty returns false for an unchanged value, which stops the sync work and
                // avoids re-entering through ValueChanged.
                if(!SetProperty(ref _startDate, value))
                    return;

                if(!_startDate.HasValue && !_endDate.HasValue)
                {
                    FormValue = null;
                    return;
                }
                if(FormValue == null)
                    FormValue = new Period() {StartDate = _startDate};

                FormValue.StartDate = _startDate;
                // Changing a property of the existing Period is not an assignment to FormValue, so
                // ValueChanged is called here to refresh the derived properties.
                ValueChanged();
            }
        }

        public DateTime? EndDate
        {
            get => _endDate;
            set
            {
                if(!SetProperty(ref _endDate, value))
                    return;

                if(!_startDate.HasValue && !_endDate.HasValue)
                {
                    FormValue = null;
                    return;
                }
                if(FormValue == null)
                    FormValue = new Period() {EndDate = _endDate};

                FormValue.EndDate = _endDate;
                ValueChanged();
            }
        }

        public string StartDateAsString => StartDate?.ToDefaultDateFormat();
        public string EndDateAsString => EndDate?.ToDefaultDateFormat();
        /// <summary>
        /// Examples: both dates set gives "start - end"; only the end date gives "T/m: end"; only
        /// the start date gives "Van: start". With neither set, the result is "T/m: " with nothing
        /// after it.
        /// </summary>
        public override string DefaultDisplayName
        {
            get
            {
                if (StartDate.HasValue)
                {
                    if (EndDate.HasValue)
                        return $"{StartDateAsString} - {EndDateAsString}";
                }

                if(!StartDate.HasValue)
                    return $"T/m: {EndDateAsString}";
                return $"Van: {StartDateAsString}";
            }
        }

        public string StartDateLabel
        {
            get => _startDateLabel;
            set => SetProperty(ref _startDateLabel, value);
        }

        public string EndDateLabel
        {
            get => _endDateLabel;
            set => SetProperty(ref _endDateLabel, value);
        }
        public bool CanClearValue { get; set; }
        public bool CanClearStartDate => CanClearValue && StartDate.HasValue;
        public bool CanClearEndDate => CanClearValue && EndDate.HasValue;
        /// <summary>
        /// False when there is no Period at all.
        /// </summary>
        public bool IsValidPeriod => FormValue?.IsValidPeriod() ?? false;

        protected override void ValueChanged()
        {
            base.ValueChanged();
            // Writes the backing fields directly so that the setters' sync logic is not triggered
            // again.
            _startDate = FormValue?.StartDate;
            _endDate = FormValue?.EndDate;
            RaisePropertyChanged(nameof(StartDate));
            RaisePropertyChanged(nameof(EndDate));
            RaisePropertyChanged(nameof(StartDateAsString));
            RaisePropertyChanged(nameof(EndDateAsString));
            RaisePropertyChanged(nameof(CanClearEndDate));
            RaisePropertyChanged(nameof(CanClearStartDate));
            RaisePropertyChanged(nameof(FormValue));
            RaisePropertyChanged(nameof(IsValidPeriod));
        }
    }
}
