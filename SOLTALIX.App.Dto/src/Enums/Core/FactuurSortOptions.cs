/*
 * Fields an invoice list can be sorted by; Datum is default.
 */
namespace SOLTALIX.App.Core.Models.Enums
{
    public enum FactuurSortOptions
    {
        Datum,
        FactuurNummer,
        RelatieNaam,
        Bedrag
    }
}
