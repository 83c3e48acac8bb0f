/*
 * Hosts a full-screen camera page for scanning documents. It keeps one of two camera controls,
 * depending on whether the device is Android, and removes the other. A shutter tap fires that
 * camera and plays a short flash animation. Each captured image, with its rotation, goes through
 * HandleMediaCaptured to the view model's OnPictureTaken. The view model receives a command it can
 * use to scroll the thumbnail strip to its end.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using SOLTALIX.App.Core.Constants;
using SOLTALIX.App.Core.Ui.Controls;
using SOLTALIX.App.Core.Ui.Presenters.Attributes;
using SOLTALIX.App.Core.Ui.Views.BaseTypes;
using SOLTALIX.App.Core.ViewModels.Bestanden;
using SOLTALIX.App.Core.ViewModels.BaseTypes;
using SOLTALIX.App.Core.Wrappers.Interfaces;
using MvvmCross;
using MvvmCross.Commands;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace SOLTALIX.App.Core.Ui.Views.Bestanden
{
    [DesignTimeVisible(false)]
    [ModalPresentation(WrapInNewNavigationPage = true, Animated = false, ModalPresentationStyle = UIModalPresentationStyle.FullScreen, SwipeToDismiss = true, AllowLandscapeIOS = true)]
    public partial class DocumentScanPage : BaseModalPage<DocumentScanViewModel>
    {
        /// <summary>
        /// Allows only one capture at a time: set by the shutter tap, cleared when the capture has
        /// been handled or has failed.
        /// </summary>
        private bool _isTakingPhoto;
        /// <summary>
        /// Set once in the constructor; every later choice between the two camera views branches on
        /// it.
        /// </summary>
        private bool _isAndroid;

        public DocumentScanPage()
        {
            InitializeComponent();
            
            // The unused camera view is removed from the layout and its field set to null, so code
            // must check _isAndroid before touching either view.
            if (Mvx.IoCProvider.Resolve<IDeviceInfo>().IsAndroid)
            {
                _isAndroid = true;
                ParentAbsoluteLayout.Children.Remove(IOSCameraView);
                IOSCameraView = null;
            }
            else
            {
                ParentAbsoluteLayout.Children.Remove(CameraView);
                CameraView = null;
            }
        }

        protected override void OnViewModelSet()
        {
            base.OnViewModelSet();

            // The command is attached only once the view model is set, so the view model can
            // trigger scrolling that only this page can do.
            ViewModel.ScrollThumbnailsToEndCommand = new MvxAsyncCommand(ScrollThumbnailsToEnd);
        }

        private async void CameraView_MediaCaptured(object sender, MediaCapturedEventArgs e)
        {
            await HandleMediaCaptured(e.ImageData, e.Rotation);
        }

        private void CameraView_MediaCaptureFailed(object sender, string e)
        {
            _isTakingPhoto = false;
        }

        private async void ShutterButton_Clicked(object sender, EventArgs e)
        {
            // The flag is cleared only by the captured or failed handlers, so if neither event
            // arrives, the shutter stays blocked.
            if (_isTakingPhoto)
                return;

            _isTakingPhoto = true;

            if (_isAndroid)
            {
                CameraView.Shutter();
            }
            else
            {
                IOSCameraView.Shutter();
            }

            // The flash goes from opacity 0 to 0.6 and back in 50 ms steps, about 100 ms in total,
            // without waiting for the capture.
            FlashView.Opacity = 0;
            FlashView.IsVisible = true;
            await FlashView.FadeTo(0.6, 50);
            await FlashView.FadeTo(0, 50);
            FlashView.IsVisible = false;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (_isAndroid)
            {
                // Close item uit de toolbar halen
                var closeItem = ToolbarItems.FirstOrDefault(i => i.Text == ToolbarItemConfig.CloseItemName);
                // The new item calls CloseItemClicked, which hides the Android camera view before
                // the view model closes the page.
                ToolbarItems.Remove(closeItem);

                // Close item toevoegen aan de rechterkant
                var newCloseItem = new ToolbarItem(ToolbarItemConfig.CloseItemName, "close_icon",
                    async () => await CloseItemClicked(), ToolbarItemOrder.Default, 200);
                ToolbarItems.Add(newCloseItem);
            }

            // Paired with the portrait message in OnDisappearing, so the orientation setting
            // applies only while this page is shown.
            MessagingCenter.Instance.Send(this, "OrientationSensor");
        }

        private async Task CloseItemClicked()
        {
            if (_isAndroid == true)
            {
                CameraView.IsVisible = false;

                // Hacky vertraging omdat er anders een bug is als deze ui sluit met de camera view los van de app lifecylce
                await Task.Delay(100);
            }

            // If the view model or its command is null, nothing happens.
            ViewModel?.CloseCommand?.Execute();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            
            MessagingCenter.Instance.Send(this, "OrientationPortrait");
        }

        private async void IOSCameraView_MediaCaptured(object sender, IOSMediaCapturedEventArgs e)
        {
            await HandleMediaCaptured(e.ImageData, e.Rotation);
        }

        private async Task HandleMediaCaptured(byte[] imageData, double rotation)
        {
            await ViewModel?.OnPictureTaken(imageData, rotation);
            // The flag is cleared only after the view model finishes, so the shutter stays blocked
            // while a picture is processed.
            _isTakingPhoto = false;
        }

        private async Task ScrollThumbnailsToEnd()
        {
            // Jumps to the end of the thumbnail stack without animation.
            await ThumbnailScrollView.ScrollToAsync(ThumbnailScrollViewStackLayout, ScrollToPosition.End, false);
        }

        private void IOSCameraView_MediaCaptureFailed(object sender, string e)
        {
            _isTakingPhoto = false;
        }
    }
}
