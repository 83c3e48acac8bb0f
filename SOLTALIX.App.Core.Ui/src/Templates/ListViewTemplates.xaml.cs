/*
 * Builds, in code, a resource dictionary of list view templates. The constructor registers each
 * template under a string key that consumers look up. The load-more footer finds its nearest
 * MultiSelectListView ancestor in the visual tree and binds to that list's properties.
 */
using SOLTALIX.App.Core.Ui.Controls;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace SOLTALIX.App.Core.Ui.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListViewTemplates : ResourceDictionary
    {
        public ListViewTemplates()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            Add("DefaultLoadMoreTemplate", new DataTemplate(CreateDefaultLoadMoreView));
            Add("LoadMoreFooter", new DataTemplate(CreateLoadMoreFooterView));
            Add("WinstEnVerliesOverzichtTemplate", new ControlTemplate(new LedgerLineTemplate().LoadDataTemplate));
            Add("WinstEnVerliesHeaderTemplate", new DataTemplate(new LedgerHeaderTemplate(this).LoadDataTemplate));
            Add("WinstEnVerliesFooterTemplate", new DataTemplate(new BalanceOverviewTemplate(this).LoadDataTemplate));
            Add("PickerListItemTemplate", CreatePickerListItemTemplate());
        }

        private static object CreateDefaultLoadMoreView()
        {
            // An empty grid one unit high keeps the default load-more slot almost invisible.
            return new Grid
            {
                HeightRequest = 1d
            };
        }

        private static object CreateLoadMoreFooterView()
        {
            var grid = new Grid
            {
                AutomationId = "LoadMore"
            };
            // The footer is hidden whenever the nearest MultiSelectListView ancestor has
            // CanLoadMore false.
            grid.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("CanLoadMore", source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(MultiSelectListView))));

            var indicator = new LoadMoreIndicator
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Visual = VisualMarker.Material
            };
            // The spinner runs only while that same ancestor's IsBusy is true.
            indicator.SetBinding(ActivityIndicator.IsRunningProperty,
                new Binding("IsBusy", source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(MultiSelectListView))));

            grid.Children.Add(indicator);
            return grid;
        }
    }
}
