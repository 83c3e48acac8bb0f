/*
 * Shows an image in a full-screen modal editor with most toolbar items hidden, and its buttons
 * drive crop, reset and save while recording crop state on the view model. Saving first evicts the
 * image path from the image loader's caches, then the editor raises its saving event, where the
 * stream goes to the view model. The iOS share-rectangle function is handed straight to the view
 * model.
 */
using System;
using SOLTALIX.App.Core.Ui.Presenters.Attributes;
using SOLTALIX.App.Core.Ui.Views.BaseTypes;
using SOLTALIX.App.Core.ViewModels.Bestanden;
using FFImageLoading;
using FFImageLoading.Cache;
using Syncfusion.SfImageEditor.XForms;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace SOLTALIX.App.Core.Ui.Views.Bestanden
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [ModalPresentation(WrapInNavigationPage = true, WrapInNewNavigationPage = true, ModalPresentationStyle = UIModalPresentationStyle.FullScreen, SwipeToDismiss = false)]
    public partial class ImagePreviewPage
    {
        public ImagePreviewPage()
        {
            InitializeComponent();

            ImageEditor.SetToolbarItemVisibility("text,redo,undo,shape,path,circle,reset,arrow,effects", false);
        }
        
        public override void SetIOSNavigationBarItemRectangleFunc(Func<string, System.Drawing.Rectangle> func)
        {
            ViewModel.GetShareRectangleFunc = func;
        }

        private void SfImageEditor_ImageSaving(System.Object sender, ImageSavingEventArgs args)
        {
            ViewModel.SaveEditedImageAsync(args.Stream);
            // Cancelling stops the editor's own save, so the view model alone writes the edited
            // stream.
            args.Cancel = true;
        }

        private void CropButton_Clicked(object sender, EventArgs e)
        {
            ImageEditor.Crop();
            ViewModel.HasBeenCropped = true;
        }

        private async void SaveButton_Clicked(object sender, EventArgs e)
        {
            // Evicting every cache entry first keeps later loads of this path from showing the
            // unedited image.
            await ImageService.Instance.InvalidateCacheEntryAsync(ViewModel.ImagePath, CacheType.All, true);
            ImageEditor.Save();
        }

        private void ResetButton_Clicked(object sender, EventArgs e)
        {
            ImageEditor.Reset();
            // Reset alone leaves crop mode as it was, so it is switched off here to match the
            // cleared crop flag.
            ImageEditor.ToggleCropping(false);
            ViewModel.HasBeenCropped = false;
        }
        
        private void ImageEditor_ImageLoaded(object sender, ImageLoadedEventArgs args)
        {
            if (ViewModel.IsInEditMode)
            {
                ImageEditor.ToggleCropping(false);
            }
        }
    }
}
