// Stands in for Xamarin.CommunityToolkit: CameraView. The platform that has a camera handles
// ShutterClicked and answers with RaiseMediaCaptured or RaiseMediaCaptureFailed; without one, a
// shutter press fails at once.
using System;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.UI.Views
{
    public class CameraView : View
    {
        public static readonly BindableProperty CaptureModeProperty =
            BindableProperty.Create(nameof(CaptureMode), typeof(CameraCaptureMode), typeof(CameraView), CameraCaptureMode.Default);

        public static readonly BindableProperty FlashModeProperty =
            BindableProperty.Create(nameof(FlashMode), typeof(CameraFlashMode), typeof(CameraView), CameraFlashMode.Off);

        public event EventHandler<MediaCapturedEventArgs> MediaCaptured;

        public event EventHandler<string> MediaCaptureFailed;

        /// <summary>
        /// Raised by <see cref="Shutter"/> for the platform camera to take the picture.
        /// </summary>
        public event EventHandler ShutterClicked;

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
            var handler = ShutterClicked;
            if (handler == null)
            {
                RaiseMediaCaptureFailed("No camera is available on this device.");
                return;
            }

            handler(this, EventArgs.Empty);
        }

        public void RaiseMediaCaptured(MediaCapturedEventArgs args)
            => MediaCaptured?.Invoke(this, args);

        public void RaiseMediaCaptureFailed(string message)
            => MediaCaptureFailed?.Invoke(this, message);
    }

    public class MediaCapturedEventArgs : EventArgs
    {
        public MediaCapturedEventArgs(byte[] imageData, double rotation)
        {
            ImageData = imageData;
            Rotation = rotation;
        }

        public byte[] ImageData { get; }

        /// <summary>
        /// The rotation in degrees that turns the image upright.
        /// </summary>
        public double Rotation { get; }
    }

    public enum CameraCaptureMode
    {
        Default,
        Photo,
        Video
    }

    public enum CameraFlashMode
    {
        Off,
        On,
        Auto,
        Torch
    }
}
