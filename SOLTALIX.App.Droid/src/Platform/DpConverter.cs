/*
 * Converts between density-independent pixels and screen pixels using the current activity's
 * screen density, where 160 dpi is one to one; at 480 dpi, 63 dp becomes 189 px, and 189 px
 * converts back to 63 dp.
 */
using Android.Content.Res;
using Plugin.CurrentActivity;

namespace SOLTALIX.App.Droid.Platform
{
    public class DpConverter
    {
        public static float DpToPixels(float dp)
        {
            return dp * ((int)CrossCurrentActivity.Current.Activity.Resources.DisplayMetrics.DensityDpi / 160.0f);
        }

        public static float PixelsToDp(float pixels)
        {
            return pixels / ((int)CrossCurrentActivity.Current.Activity.Resources.DisplayMetrics.DensityDpi / 160.0f);
        }
    }
}
