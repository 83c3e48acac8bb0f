/*
 * Fixed lower and upper date bounds, both with DateTimeKind.Utc. DateTime comparisons ignore Kind
 * and compare ticks only.
 */
using System;

namespace SOLTALIX.App.Core.Constants
{
    public static class ValidationConstants
    {
        public static readonly DateTime MaximumDate = new DateTime(2079, 12, 31, 23, 59, 59, DateTimeKind.Utc);
        public static readonly DateTime MinimumDate = new DateTime(1980, 1, 1, 0, 0, 0, DateTimeKind.Utc);
    }
}
