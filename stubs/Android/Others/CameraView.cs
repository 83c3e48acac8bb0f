// Stands in for Xamarin.CommunityToolkit's Android CameraViewRenderer: a shutter press asks the
// phone's camera for a photo (the camera picker the person answers), and the photo it gives is
// the captured media; backing out of the camera is a failed capture.
using System;
using System.IO;
using Android.Content;
using Android.Runtime;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms.Platform.Android;

[assembly: Xamarin.Forms.ExportRenderer(typeof(CameraView), typeof(Xamarin.CommunityToolkit.UI.Views.CameraViewRenderer))]

namespace Xamarin.CommunityToolkit.UI.Views
{
    public class CameraViewRenderer : ViewRenderer<CameraView, global::Android.Widget.FrameLayout>
    {
        public CameraViewRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<CameraView> e)
        {
            base.OnElementChanged(e);
            if (e.OldElement != null)
            {
                e.OldElement.ShutterClicked -= OnShutterClicked;
            }

            if (e.NewElement != null)
            {
                e.NewElement.ShutterClicked += OnShutterClicked;
            }
        }

        private void OnShutterClicked(object sender, EventArgs e)
        {
            var camera = (CameraView)sender;
            var path = Path.Combine(Context.CacheDir.AbsolutePath, $"camera_{Guid.NewGuid():N}.jpg");
            AndroidDevice.TakePhoto(path, taken =>
            {
                if (taken)
                {
                    camera.RaiseMediaCaptured(new MediaCapturedEventArgs(File.ReadAllBytes(path), 0));
                }
                else
                {
                    camera.RaiseMediaCaptureFailed("The camera was closed without a photo.");
                }
            });
        }
    }
}
