/*
 * Sort fields for open items; they sit in the Filters namespace, not Enums.
 */
namespace SOLTALIX.App.Core.Models.Filters
{
    public enum OpenPostenSortOptions
    {
        MutatieDatum,
        Relatie,
        Factuurnummer,
        OpenstaandBedrag,
        Vervaldatum
    }
}
