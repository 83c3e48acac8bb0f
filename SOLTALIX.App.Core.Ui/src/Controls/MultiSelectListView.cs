using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Syncfusion.ListView.XForms;
using Syncfusion.XForms.EffectsView;
using Xamarin.Forms;

namespace SOLTALIX.App.Core.Ui.Controls
{
    /// <summary>
    /// The app's list: a tap on a row runs ItemSelectedCommand with its item; where
    /// MultiSelectAllowed, a long press turns MultiSelectEnabled on, and while it is on a tap
    /// adds the item to SelectedItems or takes it out again (SelectionChangedCommand runs on each
    /// change). The rows are bound to their item and sit in a view that is bound to it too, so
    /// row templates can reach the item as Parent.BindingContext.
    /// </summary>
    public class MultiSelectListView : SfListView
    {
        public static readonly BindableProperty MultiSelectAllowedProperty = BindableProperty.Create(
            nameof(MultiSelectAllowed), typeof(bool), typeof(MultiSelectListView), false);

        public static readonly BindableProperty MultiSelectEnabledProperty = BindableProperty.Create(
            nameof(MultiSelectEnabled), typeof(bool), typeof(MultiSelectListView), false, BindingMode.TwoWay,
            propertyChanged: OnMultiSelectEnabledChanged);

        public static readonly BindableProperty CanLoadMoreProperty = BindableProperty.Create(
            nameof(CanLoadMore), typeof(bool), typeof(MultiSelectListView), false);

        public static readonly BindableProperty ItemSelectedCommandProperty = BindableProperty.Create(
            nameof(ItemSelectedCommand), typeof(ICommand), typeof(MultiSelectListView));

        public static readonly BindableProperty SelectionChangedCommandProperty = BindableProperty.Create(
            nameof(SelectionChangedCommand), typeof(ICommand), typeof(MultiSelectListView));

        /// <summary>The items whose row is an effects view, which reports its taps itself.</summary>
        private readonly HashSet<object> _itemsWithOwnTap = new HashSet<object>();

        public MultiSelectListView()
        {
            SelectionMode = Syncfusion.ListView.XForms.SelectionMode.None;
            ItemClickedCommand = new Command<object>(OnItemClicked);
            ItemLongPressedCommand = new Command<object>(OnItemLongPressed);
            SelectionChanged += (sender, e) => Execute(SelectionChangedCommand, null);

            // The footer of ListViewTemplates shows while CanLoadMore and spins while IsBusy.
            if (Application.Current?.Resources.TryGetValue("LoadMoreFooter", out var footer) == true)
            {
                LoadMoreTemplate = (DataTemplate)footer;
            }
        }

        /// <summary>Whether a long press may turn multi-selection on.</summary>
        public bool MultiSelectAllowed
        {
            get => (bool)GetValue(MultiSelectAllowedProperty);
            set => SetValue(MultiSelectAllowedProperty, value);
        }

        /// <summary>While on, taps select and deselect; turned off, the selection is cleared.</summary>
        public bool MultiSelectEnabled
        {
            get => (bool)GetValue(MultiSelectEnabledProperty);
            set => SetValue(MultiSelectEnabledProperty, value);
        }

        /// <summary>Whether more items can be loaded; the load-more footer shows only then.</summary>
        public bool CanLoadMore
        {
            get => (bool)GetValue(CanLoadMoreProperty);
            set => SetValue(CanLoadMoreProperty, value);
        }

        /// <summary>Runs with the tapped item while multi-selection is off.</summary>
        public ICommand ItemSelectedCommand
        {
            get => (ICommand)GetValue(ItemSelectedCommandProperty);
            set => SetValue(ItemSelectedCommandProperty, value);
        }

        /// <summary>Runs, without a parameter, after each change of the selection.</summary>
        public ICommand SelectionChangedCommand
        {
            get => (ICommand)GetValue(SelectionChangedCommandProperty);
            set => SetValue(SelectionChangedCommandProperty, value);
        }

        /// <summary>The tap of a row that is a SelectableContentView, with its item.</summary>
        public ICommand ItemClickedCommand { get; }

        /// <summary>The long press of a row that is a SelectableContentView, with its item.</summary>
        public ICommand ItemLongPressedCommand { get; }

        protected override View CreateItemView(object item)
        {
            var view = base.CreateItemView(item);
            if (view is SfEffectsView)
            {
                _itemsWithOwnTap.Add(item);
            }
            else
            {
                _itemsWithOwnTap.Remove(item);
            }
            return new ContentView { Content = view, BindingContext = item };
        }

        protected override void OnItemTapped(object item)
        {
            // A row that reports its own tap does so through ItemClickedCommand, so that a tap
            // is handled once.
            if (!_itemsWithOwnTap.Contains(item))
            {
                OnItemClicked(item);
            }
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == nameof(ItemsSource))
            {
                _itemsWithOwnTap.Clear();
            }
        }

        private void OnItemClicked(object item)
        {
            // Raises ItemTapped and, while multi-selecting, selects or deselects the item.
            base.OnItemTapped(item);
            if (!MultiSelectEnabled)
            {
                Execute(ItemSelectedCommand, item);
            }
        }

        private void OnItemLongPressed(object item)
        {
            if (MultiSelectAllowed && !MultiSelectEnabled)
            {
                MultiSelectEnabled = true;
                base.OnItemTapped(item);
            }
        }

        private static void Execute(ICommand command, object parameter)
        {
            if (command?.CanExecute(parameter) == true)
            {
                command.Execute(parameter);
            }
        }

        private static void OnMultiSelectEnabledChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var list = (MultiSelectListView)bindable;
            list.SelectionMode = (bool)newValue ? Syncfusion.ListView.XForms.SelectionMode.Multiple : Syncfusion.ListView.XForms.SelectionMode.None;
            if (!(bool)newValue && list.SelectedItems?.Count > 0)
            {
                list.SelectedItems.Clear();
                list.SelectedItem = null;
                Execute(list.SelectionChangedCommand, null);
            }
        }
    }
}
