/*
 * Says whether amounts include or exclude VAT.
 */
namespace SOLTALIX.App.Core.Models.Enums
{
    public enum InclusiefExclusiefBtw
    {
        InclusiefBtw,
        ExclusiefBtw
    }
}
