using System;

namespace SOLTALIX.App.Core.Extensions
{
    public static class NumberExtensions
    {
        /// <summary>
        /// Rounds to whole cents, halves away from zero as on an invoice: 2.345 becomes 2.35.
        /// </summary>
        public static double RoundCurrency(this double value)
        {
            return Math.Round(value, 2, MidpointRounding.AwayFromZero);
        }
    }
}
