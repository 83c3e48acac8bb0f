// Stand-in for the Android-only parts of FFImageLoading.Forms, Syncfusion.SfPdfViewer.XForms and
// Xamarin.Essentials that SOLTALIX.App.Droid calls: their start-up calls (nothing to set up on this device) and
// Essentials' colour conversion and permission results.
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;

namespace FFImageLoading.Forms.Platform
{
    public static class CachedImageRenderer
    {
        public static void Init(bool? enableFastRenderer)
        {
        }
    }
}

namespace Syncfusion.SfPdfViewer.XForms.Droid
{
    public class SfPdfDocumentViewRenderer
    {
        public static void Init(Android.Content.Context context)
        {
        }
    }
}

namespace Xamarin.Essentials
{
    public static class Platform
    {
        public static void Init(Activity activity, Bundle bundle)
        {
        }

        /// <summary>Every permission the app asks for is granted on this device.</summary>
        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
        }
    }

    public static class ColorExtensions
    {
        public static global::Android.Graphics.Color ToPlatformColor(this System.Drawing.Color color)
        {
            return new global::Android.Graphics.Color(color.R, color.G, color.B, color.A);
        }
    }
}
