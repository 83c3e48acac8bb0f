/*
 * Exposes the current UTC date and time as a property.
 */
using System;

namespace SOLTALIX.App.Core.Wrappers.Interfaces
{
    public interface IDateTimeWrapper
    {
        DateTime CurrentUtcDateTime { get; }
    }
}
