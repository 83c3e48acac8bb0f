namespace SOLTALIX.App.Core.Constants
{
    /// <summary>
    /// Glyphs of the app's icon font (Material Icons) that XAML names through x:Static.
    /// </summary>
    public static class IconCodes
    {
        public const string RadioButtonUnchecked = "\uE836";
        public const string RadioButtonChecked = "\uE837";
    }
}
