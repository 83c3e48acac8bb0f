using System;
using SOLTALIX.App.Core.Constants;

namespace SOLTALIX.App.Core.Extensions
{
    public static class DateTimeExtensions
    {
        /// <summary>
        /// The calendar day as midnight UTC, so the day stays the same whatever the time zone:
        /// 5 March local becomes 5 March 00:00 UTC.
        /// </summary>
        public static DateTime ToUtcDate(this DateTime dateTime)
        {
            return DateTime.SpecifyKind(dateTime.Date, DateTimeKind.Utc);
        }

        /// <summary>
        /// A moment in local time (or of unspecified kind) as the same moment in UTC.
        /// </summary>
        public static DateTime ToUtcDateTime(this DateTime dateTime)
        {
            return dateTime.ToUniversalTime();
        }

        public static DateTime LastDayOfYear(this DateTime dateTime)
        {
            return new DateTime(dateTime.Year, 12, 31, 0, 0, 0, dateTime.Kind);
        }

        /// <summary>
        /// The day as the app shows it, e.g. 05-03-2024; the day is taken as stored, without a time
        /// zone shift.
        /// </summary>
        public static string ToDefaultDateFormat(this DateTime dateTime)
        {
            return dateTime.ToString(AppConstants.Formatting.DefaultDateFormat);
        }

        public static string ToDefaultDateFormat(this DateTime? dateTime) => dateTime?.ToDefaultDateFormat();

        /// <summary>
        /// The moment as the app shows it, e.g. 05-03-2024 14:30, in local time.
        /// </summary>
        public static string ToDefaultDateTimeFormat(this DateTime dateTime)
        {
            var local = dateTime.Kind == DateTimeKind.Utc ? dateTime.ToLocalTime() : dateTime;
            return local.ToString(AppConstants.Formatting.DefaultDateTimeFormat);
        }
    }
}
