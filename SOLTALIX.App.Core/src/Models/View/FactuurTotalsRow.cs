/*
 * One labelled amount in an invoice's totals list, optionally shown in bold.
 */
namespace SOLTALIX.App.Core.Models.View
{
    public class FactuurTotalsRow : ITotalsRow
    {
        public string DisplayName { get; set; }
        public double TotaalBedrag { get; set; }
        public bool UseBoldText { get; set; }
    }
}
