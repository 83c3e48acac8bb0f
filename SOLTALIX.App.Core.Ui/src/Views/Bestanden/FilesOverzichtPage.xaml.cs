/*
 * Code-behind for a tabbed page with a pull-to-refresh folder list. Once the view model is set, it
 * is handed a command that scrolls the list to a given folder item. The refresh binding is
 * attached each time the page appears and removed each time it disappears. The list header is
 * refreshed only on appearances after the first.
 */
using SOLTALIX.App.Core.Constants;
using SOLTALIX.App.Core.Models.View;
using SOLTALIX.App.Core.Ui.Extensions;
using SOLTALIX.App.Core.Ui.Presenters.Attributes;
using SOLTALIX.App.Core.Ui.Views.BaseTypes;
using SOLTALIX.App.Core.ViewModels;
using SOLTALIX.App.Core.ViewModels.Bestanden;
using MvvmCross.Commands;
using System.ComponentModel;
using Syncfusion.ListView.XForms;
using Syncfusion.ListView.XForms.Control.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SOLTALIX.App.Core.Ui.Views.Bestanden
{
    [DesignTimeVisible(false)]
    [InTabContentPagePresentation(WrapInNavigationPage = true, TabHostViewModelType = typeof(MeerTabViewModel))]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FilesOverzichtenPage : BaseTabPage<FilesOverzichtenViewModel>
    {
        public FilesOverzichtenPage()
        {
            InitializeComponent();
        }

        protected override void OnViewModelSet()
        {
            base.OnViewModelSet();

            // This is assigned after the base call so the view model exists. The view model can
            // then scroll the list without referencing the view.
            this.ViewModel.ScrollToCommand = new MvxCommand<IFolderItem>(this.ScrollTo);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The binding is redone on every appearance because it is undone in OnDisappearing.
            this.PullToRefreshView.BindIsRefreshing(nameof(this.ViewModel.BestandenPresentation), "Refreshing");

            if (!this.FirstTimeAppearing)
            {
                this.FolderListView.RefreshHeader();
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            this.PullToRefreshView.UnbindIsRefreshing();
        }

        private void ScrollTo(IFolderItem item)
        {
            // The item is brought to the top of the visible area, with animation.
            this.FolderListView.ScrollTo(item, Syncfusion.ListView.XForms.ScrollToPosition.Start, true);
        }
    }
}
