using System;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;

namespace SOLTALIX.App.Core.Ui.Controls
{
    /// <summary>
    /// The camera view of the iOS app, with the members of the toolkit's CameraView that the scan
    /// page uses. This project has no iOS head and so no camera behind it (Android pages use the
    /// toolkit's CameraView): Shutter reports that no photo could be taken.
    /// </summary>
    public class IOSCameraView : View
    {
        public static readonly BindableProperty CaptureModeProperty =
            BindableProperty.Create(nameof(CaptureMode), typeof(CameraCaptureMode), typeof(IOSCameraView), CameraCaptureMode.Default);

        public static readonly BindableProperty FlashModeProperty =
            BindableProperty.Create(nameof(FlashMode), typeof(CameraFlashMode), typeof(IOSCameraView), CameraFlashMode.Off);

        public event EventHandler<IOSMediaCapturedEventArgs> MediaCaptured;

        public event EventHandler<string> MediaCaptureFailed;

        public CameraCaptureMode CaptureMode
        {
            get => (CameraCaptureMode)GetValue(CaptureModeProperty);
            set => SetValue(CaptureModeProperty, value);
        }

        public CameraFlashMode FlashMode
        {
            get => (CameraFlashMode)GetValue(FlashModeProperty);
            set => SetValue(FlashModeProperty, value);
        }

        public void Shutter()
        {
            MediaCaptureFailed?.Invoke(this, "No camera on this platform");
        }
    }

    /// <summary>
    /// A photo taken: the image bytes and the rotation in degrees.
    /// </summary>
    public class IOSMediaCapturedEventArgs : EventArgs
    {
        public IOSMediaCapturedEventArgs(byte[] imageData, double rotation)
        {
            ImageData = imageData;
            Rotation = rotation;
        }

        public byte[] ImageData { get; }

        public double Rotation { get; }
    }
}
