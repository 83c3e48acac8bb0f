/*
 * Splits open items into a debtor side and a creditor side.
 */
namespace SOLTALIX.App.Core.Models.Enums
{
    public enum OpenPostType
    {
        Debiteuren,
        Crediteuren
    }
}
