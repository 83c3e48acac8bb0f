/*
 * Chooses the toolbar filter icon and name from whether a filter object is set. Any non-null
 * filter, even an empty one, gives the filled icon and FilterActive, while null gives the plain
 * ones.
 */
namespace SOLTALIX.App.Core.Constants
{
    public static class ToolbarConstants
    {
        public static readonly string FilterName = "Filter";
        public static readonly string FilterActiveName = "FilterActive";
        public static readonly string FilterIcon = "filter_icon";
        public static readonly string FilterIconFilled = "filter_icon_filled";

        public static string GetFilterIcon(object filter) =>
            filter != null ? FilterIconFilled : FilterIcon;

        public static string GetFilterName(object filter) =>
            filter != null ? FilterActiveName : FilterName;
    }
}
