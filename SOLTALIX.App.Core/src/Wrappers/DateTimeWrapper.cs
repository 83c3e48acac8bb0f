/*
 * Returns the current UTC time, read fresh on each property access.
 */
using System;
using SOLTALIX.App.Core.Wrappers.Interfaces;

namespace SOLTALIX.App.Core.Wrappers
{
    public class DateTimeWrapper : IDateTimeWrapper
    {
        public DateTime CurrentUtcDateTime => DateTime.UtcNow;
    }
}
