// Stands in for Syncfusion.XForms.TreeView.SfTreeView and its enums and event arguments
// (Syncfusion, paid licence).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Syncfusion.XForms;
using Xamarin.Forms;

namespace Syncfusion.XForms.TreeView
{
    public enum SelectionMode
    {
        None,
        Single,
        SingleDeselect,
        Multiple
    }

    public enum AutoExpandMode
    {
        None,
        RootNodesExpanded,
        AllNodesExpanded
    }

    public class ItemSelectionChangedEventArgs : EventArgs
    {
        public ItemSelectionChangedEventArgs(IList<object> addedItems, IList<object> removedItems)
        {
            AddedItems = addedItems;
            RemovedItems = removedItems;
        }

        public IList<object> AddedItems { get; }

        public IList<object> RemovedItems { get; }
    }

    /// <summary>
    /// A tree shown as one row per visible node, from ItemTemplate with BindingContext = the
    /// node's item, indented by depth; the children of an item are its collection at
    /// ChildPropertyName, shown as AutoExpandMode says. A tap on a row (its
    /// TapGestureRecognizer) makes its item the SelectedItem (two-way) and raises SelectionChanged.
    /// SelectionMode is held only: the stand-in draws no selection.
    /// </summary>
    public class SfTreeView : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(
            nameof(ItemsSource), typeof(IEnumerable), typeof(SfTreeView), propertyChanged: OnItemsSourceChanged);

        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(
            nameof(ItemTemplate), typeof(DataTemplate), typeof(SfTreeView), propertyChanged: OnNodesChanged);

        public static readonly BindableProperty ChildPropertyNameProperty = BindableProperty.Create(
            nameof(ChildPropertyName), typeof(string), typeof(SfTreeView), propertyChanged: OnNodesChanged);

        public static readonly BindableProperty AutoExpandModeProperty = BindableProperty.Create(
            nameof(AutoExpandMode), typeof(AutoExpandMode), typeof(SfTreeView), AutoExpandMode.None, propertyChanged: OnNodesChanged);

        public static readonly BindableProperty ItemHeightProperty = BindableProperty.Create(
            nameof(ItemHeight), typeof(double), typeof(SfTreeView), -1d, propertyChanged: OnNodesChanged);

        public static readonly BindableProperty SelectionModeProperty = BindableProperty.Create(
            nameof(SelectionMode), typeof(SelectionMode), typeof(SfTreeView), SelectionMode.Single);

        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(
            nameof(SelectedItem), typeof(object), typeof(SfTreeView), null, BindingMode.TwoWay);

        private const double Indent = 16;
        private readonly StackLayout _rows = new StackLayout { Spacing = 0 };

        public SfTreeView()
        {
            Content = new ScrollView { Content = _rows };
        }

        public event EventHandler<ItemSelectionChangedEventArgs> SelectionChanged;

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

        public string ChildPropertyName
        {
            get => (string)GetValue(ChildPropertyNameProperty);
            set => SetValue(ChildPropertyNameProperty, value);
        }

        public AutoExpandMode AutoExpandMode
        {
            get => (AutoExpandMode)GetValue(AutoExpandModeProperty);
            set => SetValue(AutoExpandModeProperty, value);
        }

        public double ItemHeight
        {
            get => (double)GetValue(ItemHeightProperty);
            set => SetValue(ItemHeightProperty, value);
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

        private void ShowNodes()
        {
            _rows.Children.Clear();
            AddNodes(ItemsSource, 0);
        }

        private void AddNodes(IEnumerable items, int level)
        {
            foreach (var item in items ?? Enumerable.Empty<object>())
            {
                var view = TemplateViews.CreateBound(ItemTemplate, item, this);
                view.Margin = new Thickness(view.Margin.Left + level * Indent, view.Margin.Top, view.Margin.Right, view.Margin.Bottom);
                if (ItemHeight >= 0)
                {
                    view.HeightRequest = ItemHeight;
                }
                // The tap only selects, and rows never expand or collapse after they are drawn,
                // unlike Syncfusion, where tapping a node's expander toggles its children.
                var tap = new TapGestureRecognizer();
                tap.Tapped += (sender, e) => OnNodeTapped(item);
                view.GestureRecognizers.Add(tap);
                _rows.Children.Add(view);
                var expanded = AutoExpandMode == AutoExpandMode.AllNodesExpanded || (AutoExpandMode == AutoExpandMode.RootNodesExpanded && level == 0);
                if (expanded)
                {
                    AddNodes(GetChildren(item), level + 1);
                }
            }
        }

        private IEnumerable GetChildren(object item)
        {
            return string.IsNullOrEmpty(ChildPropertyName) ? null : item?.GetType().GetProperty(ChildPropertyName)?.GetValue(item) as IEnumerable;
        }

        /// <summary>
        /// Selection here ignores SelectionMode: any tap selects, and a second tap on the selected
        /// item does nothing. In Syncfusion, None allows no selection and SingleDeselect clears the
        /// selection on a second tap.
        /// </summary>
        private void OnNodeTapped(object item)
        {
            var previous = SelectedItem;
            if (Equals(previous, item))
            {
                return;
            }
            SelectedItem = item;
            var removed = previous == null ? new List<object>() : new List<object> { previous };
            SelectionChanged?.Invoke(this, new ItemSelectionChangedEventArgs(new List<object> { item }, removed));
        }

        private static void OnNodesChanged(BindableObject bindable, object oldValue, object newValue) => ((SfTreeView)bindable).ShowNodes();

        private static void OnItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var tree = (SfTreeView)bindable;
            CollectionEvents.Move(oldValue, newValue, tree.OnItemsChanged);
            tree.ShowNodes();
        }

        private void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e) => ShowNodes();
    }
}
