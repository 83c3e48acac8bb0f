/*
 * Fields a quote list can be sorted by, including both totals.
 */
namespace SOLTALIX.App.Core.Models.Enums
{
    public enum OfferteSortOptions
    {
        Datum,
        OfferteNummer,
        RelatieNaam,
        TotaalIncl,
        TotaalExcl
    }
}
