/*
 * One labelled amount in a journal entry's totals list, optionally shown in bold.
 */
namespace SOLTALIX.App.Core.Models.View
{
    public class MutatieTotalsRow : ITotalsRow
    {
        public string DisplayName { get; set; }
        public double TotaalBedrag { get; set; }
        public bool UseBoldText { get; set; }
    }
}
