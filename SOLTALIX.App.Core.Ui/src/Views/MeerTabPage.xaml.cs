/*
 * Defines a Xamarin.Forms page that MvvmCross presents as a tab, wrapped in its own navigation
 * page, and that is hidden from design-time listings.
 */
using System.ComponentModel;
using SOLTALIX.App.Core.Constants;
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Core.ViewModels;
using MvvmCross.Forms.Presenters.Attributes;
using Xamarin.Forms.Xaml;

namespace SOLTALIX.App.Core.Ui.Views
{
    [MvxTabbedPagePresentation(TabbedPosition.Tab, WrapInNavigationPage = true)]
    [DesignTimeVisible(false)]
    public partial class MeerTabPage
    {
        public MeerTabPage()
        {
            // Loads the XAML-defined content, so named elements exist only after this call.
            InitializeComponent();
        }
    }
}
