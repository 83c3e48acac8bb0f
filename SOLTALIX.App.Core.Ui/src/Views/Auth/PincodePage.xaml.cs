/*
 * Shows the PIN code screen for PincodeViewModel, without a history entry and outside a navigation
 * page. It adds one icon-only toolbar item and reports a view event named from the page type and
 * the view model's Type.
 */
using SOLTALIX.App.Core.UserAnalytics.Interfaces;
using SOLTALIX.App.Core.ViewModels.Auth;
using MvvmCross;
using MvvmCross.Forms.Presenters.Attributes;
using System;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SOLTALIX.App.Core.Ui.Views.Auth
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [MvxContentPagePresentation(NoHistory = true, WrapInNavigationPage = false)]
	[DesignTimeVisible(false)]
	public partial class PincodePage : Views.BaseTypes.BaseContentPage<PincodeViewModel>
	{
		public PincodePage()
		{
			Visual = new Xamarin.Forms.VisualMarker.DefaultVisual();

			InitializeComponent();

			ToolbarItems.Add(new ToolbarItem { IconImageSource = new FontImageSource { Glyph = "\uE619" } });
		}

        protected override void TrackView()
        {
			// With a null ViewModel the suffix is empty, so the event name becomes "PincodePage_".
			Mvx.IoCProvider.Resolve<IAnalyticsService>().TrackView($"{GetType().Name}_{ViewModel?.Type:G}");
        }
    }
}
