/*
 * Lets the view model scroll this page's list to an item, and keeps the pull-to-refresh indicator
 * bound only while the page is shown.
 */
using System.ComponentModel;
using SOLTALIX.App.Core.Models.View;
using SOLTALIX.App.Core.Ui.Extensions;
using SOLTALIX.App.Core.Ui.Presenters.Attributes;
using SOLTALIX.App.Core.Ui.Views.BaseTypes;
using SOLTALIX.App.Core.ViewModels.Bestanden;
using MvvmCross.Commands;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SOLTALIX.App.Core.Ui.Views.Bestanden
{
    [DesignTimeVisible(false)]
    [DetailPresentation]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FolderPage : BaseContentPage<FolderViewModel>
    {
        public FolderPage()
        {
            InitializeComponent();
        }

        protected override void OnViewModelSet()
        {
            base.OnViewModelSet();

            // Assigned once the view model is set, because ViewModel is not available before this
            // point; the view model can then request scrolling without referencing the view.
            ViewModel.ScrollToCommand = new MvxCommand<IFolderItem>(ScrollTo);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            PullToRefreshView.BindIsRefreshing("BestandenPresentation", "Refreshing");
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Undoes the binding made in OnAppearing, so it does not outlive the visible page.
            PullToRefreshView.UnbindIsRefreshing();
        }

        private void ScrollTo(IFolderItem item)
        {
            // MakeVisible scrolls just far enough to show the item, and true animates the scroll.
            FolderListView.ScrollTo(item, Syncfusion.ListView.XForms.ScrollToPosition.MakeVisible, true);
        }
    }
}
