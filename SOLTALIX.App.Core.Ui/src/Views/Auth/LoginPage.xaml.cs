/*
 * Login page shown wrapped in a navigation page with no history. On first appearance on an iOS
 * phone, it extends a bottom frame into the bottom safe area inset and raises a sign-up label by
 * the same amount. Entry focus handlers fade an environment switch when the view model allows
 * switching, and move the main container between top and centered layout.
 */
using System;
using System.ComponentModel;
using SOLTALIX.App.Core.ViewModels.Auth;
using MvvmCross.Forms.Presenters.Attributes;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace SOLTALIX.App.Core.Ui.Views.Auth
{
    [DesignTimeVisible(false)]
    [MvxContentPagePresentation(WrapInNavigationPage = true, NoHistory = true)]
    public partial class LoginPage : BaseTypes.BaseContentPage<LoginViewModel>
    {
        /// <summary>
        /// Set after the inset adjustment so that later appearances don't add the inset again.
        /// </summary>
        private bool _safeAreaSet;

        public LoginPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            if (!_safeAreaSet && (Device.RuntimePlatform == Device.iOS && Device.Idiom == TargetIdiom.Phone))
            {
                var safeAreaInsets = this.On<Xamarin.Forms.PlatformConfiguration.iOS>().SafeAreaInsets();

                // Subtract bottom inset from bottomframe
                var frameMargin = BottomFrame.Margin;
                // With a 34-point inset and a zero bottom margin, the margin becomes -34 and the
                // height grows by 34, so the frame keeps its top edge and extends into the inset.
                frameMargin.Bottom -= safeAreaInsets.Bottom;
                BottomFrame.Margin = frameMargin;
                
                // Add bottom inset to framecontainer
                var frameHeight = BottomFrame.HeightRequest;
                frameHeight += safeAreaInsets.Bottom;
                BottomFrame.HeightRequest = frameHeight;

                // Add bottominset to createaccountlabel
                var labelMargin = SignUpLabel.Margin;
                labelMargin.Bottom += safeAreaInsets.Bottom;
                SignUpLabel.Margin = labelMargin;

                _safeAreaSet = true;
            }
            
            base.OnAppearing();
        }

        void EntryOnFocused(object sender, FocusEventArgs e)
        {
            if (ViewModel.CanSwitchEnvironment)
            {
                EnvironmentSwitch.FadeTo(0, 200);
            }

            // Landscape tablets and other idioms keep the centered layout.
            if (Device.Idiom == TargetIdiom.Phone || (Device.Idiom == TargetIdiom.Tablet && DeviceOrientation == Orientation.Portrait))
            {
                MainContainer.VerticalOptions = LayoutOptions.StartAndExpand;
            }
        }

        void EntryOnUnfocused(object sender, EventArgs e)
        {
            if (ViewModel.CanSwitchEnvironment)
            {
                EnvironmentSwitch.FadeTo(1, 200);
            }

            // Restores centering on every unfocus, including cases where focus left the layout
            // unchanged.
            MainContainer.VerticalOptions = LayoutOptions.CenterAndExpand;
        }
    }
}
