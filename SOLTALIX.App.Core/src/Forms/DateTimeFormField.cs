/*
 * Holds an optional date-time with an optional lower and upper bound.
 */
namespace SOLTALIX.App.Core.Forms
{
    using System;

    public class DateTimeFormField : FormField<DateTime?>
    {
        public DateTime? MinimumValue { get; set; }
        public DateTime? MaximumValue { get; set; }
    }
}
