// Stands in for Syncfusion.ListView.XForms.SfListView (Syncfusion, paid licence).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Input;
using Syncfusion.DataSource;
using Syncfusion.ListView.XForms.Control.Helpers;
using Syncfusion.XForms;
using Xamarin.Forms;

namespace Syncfusion.ListView.XForms
{
    /// <summary>
    /// A list that builds one child view per item of ItemsSource, in a ScrollView:
    /// header, rows (each from ItemTemplate, or SelectedItemTemplate while selected, with
    /// BindingContext = the item; grouped through DataSource with a GroupHeaderTemplate view
    /// per group), the load-more view, footer. A tap on a row (its TapGestureRecognizer)
    /// raises ItemTapped, runs TapCommand and changes the selection per SelectionMode.
    /// </summary>
    public class SfListView : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(
            nameof(ItemsSource), typeof(IEnumerable), typeof(SfListView), propertyChanged: OnItemsSourceChanged);

        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(
            nameof(ItemTemplate), typeof(DataTemplate), typeof(SfListView), propertyChanged: OnRowsChanged);

        public static readonly BindableProperty SelectedItemTemplateProperty = BindableProperty.Create(
            nameof(SelectedItemTemplate), typeof(DataTemplate), typeof(SfListView), propertyChanged: OnRowsChanged);

        public static readonly BindableProperty GroupHeaderTemplateProperty = BindableProperty.Create(
            nameof(GroupHeaderTemplate), typeof(DataTemplate), typeof(SfListView), propertyChanged: OnRowsChanged);

        public static readonly BindableProperty ItemSizeProperty = BindableProperty.Create(
            nameof(ItemSize), typeof(double), typeof(SfListView), -1d, propertyChanged: OnRowsChanged);

        public static readonly BindableProperty IsStickyGroupHeaderProperty = BindableProperty.Create(
            nameof(IsStickyGroupHeader), typeof(bool), typeof(SfListView), false);

        public static readonly BindableProperty HeaderTemplateProperty = BindableProperty.Create(
            nameof(HeaderTemplate), typeof(DataTemplate), typeof(SfListView),
            propertyChanged: (b, o, n) => ((SfListView)b)._header.Content = TemplateViews.CreateOptional((DataTemplate)n, b));

        public static readonly BindableProperty FooterTemplateProperty = BindableProperty.Create(
            nameof(FooterTemplate), typeof(DataTemplate), typeof(SfListView),
            propertyChanged: (b, o, n) => ((SfListView)b)._footer.Content = TemplateViews.CreateOptional((DataTemplate)n, b));

        public static readonly BindableProperty LoadMoreOptionProperty = BindableProperty.Create(
            nameof(LoadMoreOption), typeof(LoadMoreOption), typeof(SfListView), LoadMoreOption.None, propertyChanged: OnLoadMoreChanged);

        public static readonly BindableProperty LoadMoreCommandProperty = BindableProperty.Create(
            nameof(LoadMoreCommand), typeof(ICommand), typeof(SfListView), propertyChanged: OnLoadMoreChanged);

        public static readonly BindableProperty LoadMoreTemplateProperty = BindableProperty.Create(
            nameof(LoadMoreTemplate), typeof(DataTemplate), typeof(SfListView), propertyChanged: OnLoadMoreChanged);

        public static readonly BindableProperty IsBusyProperty = BindableProperty.Create(
            nameof(IsBusy), typeof(bool), typeof(SfListView), false);

        public static readonly BindableProperty TapCommandProperty = BindableProperty.Create(
            nameof(TapCommand), typeof(ICommand), typeof(SfListView));

        public static readonly BindableProperty SelectionModeProperty = BindableProperty.Create(
            nameof(SelectionMode), typeof(SelectionMode), typeof(SfListView), SelectionMode.Single);

        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(
            nameof(SelectedItem), typeof(object), typeof(SfListView), null, BindingMode.TwoWay, propertyChanged: OnSelectedItemChanged);

        public static readonly BindableProperty SelectedItemsProperty = BindableProperty.Create(
            nameof(SelectedItems), typeof(ObservableCollection<object>), typeof(SfListView), null, BindingMode.TwoWay,
            propertyChanged: OnSelectedItemsChanged, defaultValueCreator: b => new ObservableCollection<object>());

        public static readonly BindableProperty DataSourceProperty = BindableProperty.Create(
            nameof(DataSource), typeof(DataSource.DataSource), typeof(SfListView),
            propertyChanged: OnDataSourceChanged, defaultValueCreator: b => new DataSource.DataSource());

        private readonly ContentView _header = new ContentView();
        private readonly VisualContainer _rows = new VisualContainer();
        private readonly ContentView _loadMore = new ContentView();
        private readonly ContentView _footer = new ContentView();
        private bool _updatingSelection;

        public SfListView()
        {
            ScrollView = new ScrollView { Content = new StackLayout { Spacing = 0, Children = { _header, _rows, _loadMore, _footer } } };
            ScrollView.Scrolled += OnScrolled;
            Content = ScrollView;
            SubscribeDescriptors(DataSource);
            CollectionEvents.Move(null, SelectedItems, OnSelectedItemsCollectionChanged);
        }

        public event EventHandler<ItemTappedEventArgs> ItemTapped;

        public event EventHandler<ItemSelectionChangingEventArgs> SelectionChanging;

        public event EventHandler<ItemSelectionChangedEventArgs> SelectionChanged;

        /// <summary>The scroll view that holds the header, the rows and the footer.</summary>
        public ScrollView ScrollView { get; }

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        public DataTemplate SelectedItemTemplate
        {
            get => (DataTemplate)GetValue(SelectedItemTemplateProperty);
            set => SetValue(SelectedItemTemplateProperty, value);
        }

        public DataTemplate GroupHeaderTemplate
        {
            get => (DataTemplate)GetValue(GroupHeaderTemplateProperty);
            set => SetValue(GroupHeaderTemplateProperty, value);
        }

        /// <summary>The height of each row; below zero the row keeps its own.</summary>
        public double ItemSize
        {
            get => (double)GetValue(ItemSizeProperty);
            set => SetValue(ItemSizeProperty, value);
        }

        public bool IsStickyGroupHeader
        {
            get => (bool)GetValue(IsStickyGroupHeaderProperty);
            set => SetValue(IsStickyGroupHeaderProperty, value);
        }

        public DataTemplate HeaderTemplate
        {
            get => (DataTemplate)GetValue(HeaderTemplateProperty);
            set => SetValue(HeaderTemplateProperty, value);
        }

        public DataTemplate FooterTemplate
        {
            get => (DataTemplate)GetValue(FooterTemplateProperty);
            set => SetValue(FooterTemplateProperty, value);
        }

        /// <summary>
        /// With any option but None and a LoadMoreCommand, a load-more view follows the rows: a
        /// tap on it runs the command. Auto and AutoOnScroll also run it when scrolled to the end.
        /// </summary>
        public LoadMoreOption LoadMoreOption
        {
            get => (LoadMoreOption)GetValue(LoadMoreOptionProperty);
            set => SetValue(LoadMoreOptionProperty, value);
        }

        public ICommand LoadMoreCommand
        {
            get => (ICommand)GetValue(LoadMoreCommandProperty);
            set => SetValue(LoadMoreCommandProperty, value);
        }

        /// <summary>The load-more view; without it, a "Load More" button and a LoadMoreIndicator.</summary>
        public DataTemplate LoadMoreTemplate
        {
            get => (DataTemplate)GetValue(LoadMoreTemplateProperty);
            set => SetValue(LoadMoreTemplateProperty, value);
        }

        /// <summary>True while more items load; no further load starts meanwhile.</summary>
        public bool IsBusy
        {
            get => (bool)GetValue(IsBusyProperty);
            set => SetValue(IsBusyProperty, value);
        }

        /// <summary>Runs on a row tap, with the item as parameter.</summary>
        public ICommand TapCommand
        {
            get => (ICommand)GetValue(TapCommandProperty);
            set => SetValue(TapCommandProperty, value);
        }

        public SelectionMode SelectionMode
        {
            get => (SelectionMode)GetValue(SelectionModeProperty);
            set => SetValue(SelectionModeProperty, value);
        }

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        public ObservableCollection<object> SelectedItems
        {
            get => (ObservableCollection<object>)GetValue(SelectedItemsProperty);
            set => SetValue(SelectedItemsProperty, value);
        }

        /// <summary>Sorts and groups the rows; ItemsSource is its source.</summary>
        public DataSource.DataSource DataSource
        {
            get => (DataSource.DataSource)GetValue(DataSourceProperty);
            set => SetValue(DataSourceProperty, value);
        }

        public void ScrollTo(double offset, bool animated = false)
        {
            ScrollView.ScrollToAsync(0, offset, animated);
        }

        public void ScrollTo(object item, bool animated = false)
        {
            ScrollTo(item, ScrollToPosition.Start, animated);
        }

        public void ScrollTo(object item, ScrollToPosition position, bool animated = false)
        {
            var row = _rows.Children.FirstOrDefault(v => Equals(v.BindingContext, item));
            if (row != null)
            {
                ScrollView.ScrollToAsync(row, (Xamarin.Forms.ScrollToPosition)position, animated);
            }
        }

        /// <summary>Builds all rows again, from the current items, templates, sorting, grouping and selection.</summary>
        public void RefreshItems()
        {
            var rows = _rows.Children;
            rows.Clear();
            if (ItemsSource == null)
            {
                return;
            }
            var data = DataSource ?? new DataSource.DataSource();
            data.Source = ItemsSource;
            if (data.GroupDescriptors.Count == 0)
            {
                foreach (var item in data.DisplayItems)
                {
                    rows.Add(CreateRow(item));
                }
                return;
            }
            foreach (var group in data.Groups)
            {
                rows.Add(GroupHeaderTemplate == null
                    ? new Label { Text = group.Key?.ToString(), BindingContext = group }
                    : TemplateViews.CreateBound(GroupHeaderTemplate, group, this));
                foreach (var item in group.Items)
                {
                    rows.Add(CreateRow(item));
                }
            }
        }

        /// <summary>The view of one item, bound to it; the list adds the tap and the row height.</summary>
        protected virtual View CreateItemView(object item)
        {
            var template = SelectedItemTemplate != null && SelectedItems?.Contains(item) == true ? SelectedItemTemplate : ItemTemplate;
            return TemplateViews.CreateBound(template, item, this);
        }

        protected virtual void OnItemTapped(object item)
        {
            ItemTapped?.Invoke(this, new ItemTappedEventArgs(item));
            if (TapCommand?.CanExecute(item) == true)
            {
                TapCommand.Execute(item);
            }
            Select(item);
        }

        private View CreateRow(object item)
        {
            var view = CreateItemView(item);
            if (ItemSize >= 0)
            {
                view.HeightRequest = ItemSize;
            }
            var tap = new TapGestureRecognizer();
            tap.Tapped += (sender, e) => OnItemTapped(item);
            view.GestureRecognizers.Add(tap);
            return view;
        }

        private void Select(object item)
        {
            var mode = SelectionMode;
            if (mode == SelectionMode.None)
            {
                return;
            }
            var selected = SelectedItems ?? (SelectedItems = new ObservableCollection<object>());
            var added = new List<object>();
            var removed = new List<object>();
            if (selected.Contains(item))
            {
                if (mode == SelectionMode.Single)
                {
                    return;
                }
                removed.Add(item);
            }
            else
            {
                added.Add(item);
                if (mode != SelectionMode.Multiple)
                {
                    removed.AddRange(selected);
                }
            }
            var changing = new ItemSelectionChangingEventArgs(added, removed);
            SelectionChanging?.Invoke(this, changing);
            if (changing.Cancel)
            {
                return;
            }
            _updatingSelection = true;
            try
            {
                removed.ForEach(r => selected.Remove(r));
                added.ForEach(selected.Add);
                SelectedItem = added.Count > 0 ? item : selected.LastOrDefault();
            }
            finally
            {
                _updatingSelection = false;
            }
            if (SelectedItemTemplate != null)
            {
                RefreshItems();
            }
            SelectionChanged?.Invoke(this, new ItemSelectionChangedEventArgs(added, removed));
        }

        private void LoadMore()
        {
            var command = LoadMoreCommand;
            if (!IsBusy && command != null && command.CanExecute(null))
            {
                command.Execute(null);
            }
        }

        private void OnScrolled(object sender, ScrolledEventArgs e)
        {
            var auto = LoadMoreOption == LoadMoreOption.Auto || LoadMoreOption == LoadMoreOption.AutoOnScroll;
            if (auto && e.ScrollY > 0 && e.ScrollY >= ScrollView.ContentSize.Height - ScrollView.Height - 1)
            {
                LoadMore();
            }
        }

        private void UpdateLoadMore()
        {
            if (LoadMoreOption == LoadMoreOption.None || LoadMoreCommand == null)
            {
                _loadMore.Content = null;
                return;
            }
            if (LoadMoreTemplate != null)
            {
                var view = TemplateViews.Create(LoadMoreTemplate, BindingContext, this);
                var tap = new TapGestureRecognizer();
                tap.Tapped += (sender, e) => LoadMore();
                view.GestureRecognizers.Add(tap);
                _loadMore.Content = view;
                return;
            }
            var button = new Button { Text = "Load More" };
            button.Clicked += (sender, e) => LoadMore();
            button.SetBinding(IsVisibleProperty, new Binding(nameof(IsBusy), source: this, converter: new NotConverter()));
            var indicator = new LoadMoreIndicator();
            indicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding(nameof(IsBusy), source: this));
            indicator.SetBinding(IsVisibleProperty, new Binding(nameof(IsBusy), source: this));
            _loadMore.Content = new StackLayout { Children = { button, indicator } };
        }

        private static void OnRowsChanged(BindableObject bindable, object oldValue, object newValue) => ((SfListView)bindable).RefreshItems();

        private static void OnLoadMoreChanged(BindableObject bindable, object oldValue, object newValue) => ((SfListView)bindable).UpdateLoadMore();

        private static void OnItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var list = (SfListView)bindable;
            CollectionEvents.Move(oldValue, newValue, list.OnItemsChanged);
            list.RefreshItems();
        }

        /// <summary>Adds and removes rows in place while the list is neither sorted nor grouped; else builds them again.</summary>
        private void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            var data = DataSource;
            var plain = data == null || (data.SortDescriptors.Count == 0 && data.GroupDescriptors.Count == 0);
            if (plain && e.Action == NotifyCollectionChangedAction.Add && e.NewStartingIndex >= 0)
            {
                for (var i = 0; i < e.NewItems.Count; i++)
                {
                    _rows.Children.Insert(e.NewStartingIndex + i, CreateRow(e.NewItems[i]));
                }
            }
            else if (plain && e.Action == NotifyCollectionChangedAction.Remove && e.OldStartingIndex >= 0)
            {
                for (var i = 0; i < e.OldItems.Count; i++)
                {
                    _rows.Children.RemoveAt(e.OldStartingIndex);
                }
            }
            else
            {
                RefreshItems();
            }
        }

        private static void OnSelectedItemChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var list = (SfListView)bindable;
            var selected = list.SelectedItems;
            if (list._updatingSelection || selected == null)
            {
                return;
            }
            // Set from outside: a single selection becomes this item alone; a multiple one gains it.
            if (list.SelectionMode != SelectionMode.Multiple)
            {
                selected.Clear();
            }
            if (newValue != null && !selected.Contains(newValue))
            {
                selected.Add(newValue);
            }
        }

        private static void OnSelectedItemsChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var list = (SfListView)bindable;
            CollectionEvents.Move(oldValue, newValue, list.OnSelectedItemsCollectionChanged);
            list.OnSelectedItemsCollectionChanged(list, null);
        }

        private void OnSelectedItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (!_updatingSelection && SelectedItemTemplate != null)
            {
                RefreshItems();
            }
        }

        private static void OnDataSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var list = (SfListView)bindable;
            if (oldValue is DataSource.DataSource old)
            {
                old.SortDescriptors.CollectionChanged -= list.OnDescriptorsChanged;
                old.GroupDescriptors.CollectionChanged -= list.OnDescriptorsChanged;
            }
            list.SubscribeDescriptors(newValue as DataSource.DataSource);
            list.RefreshItems();
        }

        private void SubscribeDescriptors(DataSource.DataSource data)
        {
            if (data != null)
            {
                data.SortDescriptors.CollectionChanged += OnDescriptorsChanged;
                data.GroupDescriptors.CollectionChanged += OnDescriptorsChanged;
            }
        }

        private void OnDescriptorsChanged(object sender, NotifyCollectionChangedEventArgs e) => RefreshItems();

        private class NotConverter : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) => !(bool)value;

            public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) => !(bool)value;
        }
    }
}
