/*
 * Declares a check of whether an attribute object is a tab presentation attribute.
 */
namespace SOLTALIX.App.Core.Utils
{
    public interface INavigationAttributeUtil
    {
        bool IsTabPresentationAttribute(object attribute);
    }
}
