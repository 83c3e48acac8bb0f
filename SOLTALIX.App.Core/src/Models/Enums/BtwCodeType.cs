/*
 * VAT code kinds; Verkoop is set to 1, so Inkoop is 2 and 0 has no name.
 */
namespace SOLTALIX.App.Core.Models.Enums
{
    public enum BtwCodeType
    {
        Verkoop = 1,
        Inkoop
    }
}
