using Android.Content.Res;
using Plugin.CurrentActivity;

namespace SOLTALIX.App.Droid.Platform
{
    public class DpConverter
    {
        /// <summary>
        /// Converts with the 160 dpi baseline, for example 10 dp at 320 dpi gives 20 px.
        /// </summary>
        public static float DpToPixels(float dp)
        {
            var activity = CrossCurrentActivity.Current.Activity;
            // DensityDpi is a whole number, so the scale factor is exact for each density bucket.
            return dp * ((int)activity.Resources.DisplayMetrics.DensityDpi / 160.0f);
        }

        public static float PixelsToDp(float pixels)
        {
            var activity = CrossCurrentActivity.Current.Activity;
            return pixels / ((int)activity.Resources.DisplayMetrics.DensityDpi / 160.0f);
        }
    }
}
