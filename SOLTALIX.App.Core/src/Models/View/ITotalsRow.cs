/*
 * One labelled total amount row, optionally shown in bold text.
 */
namespace SOLTALIX.App.Core.Models.View
{
    public interface ITotalsRow
    {
        string DisplayName { get; }
        double TotaalBedrag { get; }
        bool UseBoldText { get; }
    }
}
