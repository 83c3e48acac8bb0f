/*
 * Totals of hours and kilometres for a set of time entries.
 */
namespace SOLTALIX.App.Core.Models
{
    public class UrenMetadata
    {
        public double? TotalUren { get; set; }

        public double? TotalKilometers { get; set; }
    }
}
