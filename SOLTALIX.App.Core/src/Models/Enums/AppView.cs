/*
 * Names the app's main screens; Dashboard is first and so the default value.
 */
namespace SOLTALIX.App.Core.Models.Enums
{
    public enum AppView
    {
        Dashboard,
        Meer,
        Facturen,
        Relaties,
        Uren,
        Balans,
        WinstVerlies,
        OpenPosten,
        Bestanden,
        Mutaties,
        Offertes,
    }
}
