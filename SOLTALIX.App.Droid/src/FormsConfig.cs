namespace SOLTALIX.App.Droid
{
    /// <summary>
    /// Xamarin.Forms feature flags, set before Forms starts: the pages use brushes, drag and drop
    /// and the indicator view.
    /// </summary>
    public static class FormsConfig
    {
        public static void SetFlags()
        {
            Xamarin.Forms.Forms.SetFlags("Brush_Experimental", "DragAndDrop_Experimental", "IndicatorView_Experimental");
        }
    }
}
