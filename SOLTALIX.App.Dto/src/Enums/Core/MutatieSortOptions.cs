/*
 * Fields an entry list can be sorted by; MutatieNummer is default.
 */
namespace SOLTALIX.App.Core.Models.Enums
{
    public enum MutatieSortOptions
    {
        MutatieNummer,
        Datum,
        FactuurNummer,
        Bedrag
    }
}
