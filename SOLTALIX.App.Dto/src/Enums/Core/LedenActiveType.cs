/*
 * Filter for members: all of them, only active ones or only inactive ones.
 */
namespace SOLTALIX.App.Core.Models.Enums
{
    public enum LedenActiveType
    {
        All,
        Active,
        Inactive,
    }
}
