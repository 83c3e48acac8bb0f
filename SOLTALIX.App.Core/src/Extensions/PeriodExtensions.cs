/*
 * Shifts a date Period forward or backward by its own length, and formats a PeriodDto as text.
 * Shifting first checks that both dates are set and ordered, then picks a rule. Whole years shift
 * by years. Whole calendar months shift by months, with the end snapped to the last day of its
 * month. Any other period shifts by its inclusive day count. Every resulting date passes through
 * ToUtcDate.
 */
using SOLTALIX.App.Core.Models.Filters;
using SOLTALIX.App.Dto;
using System;

namespace SOLTALIX.App.Core.Extensions
{
	public static class PeriodExtensions
	{
		public static string ToPeriodString(this PeriodDto period)
		{
			// With a null period both ?. parts yield null, so the result is just "-".
			return period?.StartDate.ToShortDateString() + "-" + period?.EndDate.Date.ToShortDateString();
		}

		public static Period GetNextPeriod(this Period period)
		{
			return GetMultiplierPeriod(period, false);
		}

		public static Period GetPreviousPeriod(this Period period)
		{
			return GetMultiplierPeriod(period, true);
		}

		/// <summary>
		/// Returns null for a period without both dates or with its start after its end.
		/// </summary>
		private static Period GetMultiplierPeriod(Period period, bool isPrevious)
		{
			var multiplier = isPrevious ? -1 : 1;

			if (!IsValidPeriod(period))
				return null;

			var startDate = (DateTime)period.StartDate;
			var endDate = (DateTime)period.EndDate;

			// Checked before the month rule, so a period from 1 July of year Y to 30 June of Y+2
			// moves by two years rather than by 24 months or a day count that leap years would
			// skew.
			if (IsPeriodOfMultipleFullYears(period, out var numberOfYears))
			{
				return new Period
				{
					StartDate = startDate.AddYears(multiplier * numberOfYears).ToUtcDate(),
					EndDate = endDate.AddYears(multiplier * numberOfYears).ToUtcDate()
				};
			}

			// Inclusive length minus one: a period from the 1st to the 10th gives diffInDays 9, so
			// the start moves by 10 days.
			var diffInDays = (endDate.Date - startDate.Date).Days;
			var newStartDate = startDate.AddDays(multiplier * (diffInDays + 1)).ToUtcDate();
			var nextPeriod = new Period
			{
				StartDate = newStartDate,
			};

			// For whole months this overwrites the day-based start computed above.
			if (IsPeriodOfFullMonths(period, out var numberOfMonths))
			{
				var monthShiftedStart = startDate.AddMonths(multiplier * numberOfMonths);
				var monthShiftedEnd = endDate.AddMonths(multiplier * numberOfMonths);

				var endDayOfMonth = DateTime.DaysInMonth(monthShiftedEnd.Year, monthShiftedEnd.Month);
				// AddMonths keeps the day, so an end of 30 April shifted one month becomes 30 May;
				// this line moves it to 31 May so the result is again a full month.
				monthShiftedEnd = new DateTime(monthShiftedEnd.Year, monthShiftedEnd.Month, endDayOfMonth);

				nextPeriod.StartDate = monthShiftedStart.ToUtcDate();
				nextPeriod.EndDate = monthShiftedEnd.ToUtcDate();
			}
			else
			{
				// For other periods the end moves by the same number of days as the start, so the
				// length is kept.
				nextPeriod.EndDate = endDate.AddDays(multiplier * (diffInDays + 1)).ToUtcDate();
			}

			return nextPeriod;
		}

		public static Period CopyPeriod(this Period period)
		{
			// Null input gives null; otherwise a new Period is returned with the same, possibly
			// null, dates.
			if (period == null)
				return null;

			return new Period
			{
				StartDate = period?.StartDate,
				EndDate = period?.EndDate
			};
		}

		/// <summary>
		/// Check if start is the first day of the month and end the last day of the month.
		/// </summary>
		private static bool IsPeriodOfFullMonths(Period period, out int numberOfMonths)
		{
			numberOfMonths = 0;
			if (!IsValidPeriod(period))
				return false;

			var startDate = (DateTime)period.StartDate;
			var endDate = (DateTime)period.EndDate;

			var endDayOfMonth = DateTime.DaysInMonth(endDate.Year, endDate.Month);
			// Any start on day 1 and end on its month's last day qualifies, even across years;
			// e.g. 1 November to 31 January of the next year gives 1*12 + (1-11) + 1 = 3 months.
			var isPeriodOfMonths = startDate.Day == 1 && endDate.Day == endDayOfMonth;
			if (isPeriodOfMonths)
			{
				numberOfMonths = (endDate.Year - startDate.Year) * 12 + (endDate.Month - startDate.Month) + 1;
			}

			return isPeriodOfMonths;
		}

		/// <summary>
		/// Check if the period spans one or more full years, ending on the day before the start date in a later year
		/// </summary>
		private static bool IsPeriodOfMultipleFullYears(Period period, out int numberOfYears)
		{
			numberOfYears = 0;
			if (!IsValidPeriod(period))
				return false;

			var startDate = (DateTime)period.StartDate;
			var endDate = (DateTime)period.EndDate;

			var endOfPrevYear = startDate.AddDays(-1);

			// The end must fall in a later year, on the day before the start's month and day; a
			// single calendar year from 1 January to 31 December fails here and is handled by the
			// month rule instead.
			var isPeriodOfYears = endDate.Year > startDate.Year
				&& endDate.Month == endOfPrevYear.Month
				&& endDate.Day == endOfPrevYear.Day;
			if (isPeriodOfYears)
			{
				// Counted from endOfPrevYear's year so a 1 January start works: 1 January Y to 31
				// December Y+1 gives (Y+1) - (Y-1) = 2.
				numberOfYears = endDate.Year - endOfPrevYear.Year;
			}

			return isPeriodOfYears;
		}

		public static bool IsValidPeriod(this Period period)
		{
			// A one-day period with equal start and end is valid. The period itself is
			// dereferenced, so it must be non-null.
			return period.StartDate != null && period.EndDate != null && period.StartDate.Value <= period.EndDate.Value;
		}
	}
}
