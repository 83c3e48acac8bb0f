/*
 * A multi-select list whose items, selection and commands are all bound by path to its binding
 * context (FolderItems, SelectedItems, SelectedItem, MultiSelectEnabled and the two commands). It
 * therefore needs a context that has those members. Each row comes from a data template: an icon
 * spanning two rows beside the item's display name and status text, inside a ListItemCard wrapped
 * in a SelectableContentView. Two templates are made, one with the card marked selected, for the
 * list to use on selected rows. The header is either the plain HeaderTemplate or, once
 * ConditionalHeader is set, that template gated by ShowHeader and rebuilt whenever either property
 * changes.
 */
using SOLTALIX.App.Core.Models.View;
using Xamarin.Forms;

namespace SOLTALIX.App.Core.Ui.Controls
{
    /// <summary>
    /// The list of a folder page, bound to the folder view model's FolderItems, selection and
    /// commands, with one row per IFolderItem. HeaderTemplate heads the list; ConditionalHeader
    /// does so only while ShowHeader is true.
    /// </summary>
    public class FolderListview : MultiSelectListView
    {
        /// <summary>
        /// Changing this refreshes the header only when ConditionalHeader is set.
        /// </summary>
        public static readonly BindableProperty ShowHeaderProperty = BindableProperty.Create(
            nameof(ShowHeader), typeof(bool), typeof(FolderListview), false, propertyChanged: OnHeaderChanged);

        public static readonly BindableProperty ConditionalHeaderProperty = BindableProperty.Create(
            nameof(ConditionalHeader), typeof(DataTemplate), typeof(FolderListview), propertyChanged: OnHeaderChanged);

        public FolderListview()
        {
            MultiSelectAllowed = true;
            ItemTemplate = CreateItemTemplate(false);
            SelectedItemTemplate = CreateItemTemplate(true);
            // These bindings have a path and no source, so they resolve against the list's binding
            // context.
            SetBinding(ItemsSourceProperty, new Binding("FolderItems"));
            SetBinding(SelectedItemsProperty, new Binding("SelectedItems"));
            SetBinding(SelectedItemProperty, new Binding("SelectedItem"));
            SetBinding(MultiSelectEnabledProperty, new Binding("MultiSelectEnabled"));
            SetBinding(ItemSelectedCommandProperty, new Binding("ItemSelectedCommand"));
            SetBinding(SelectionChangedCommandProperty, new Binding("SelectionChangedCommand"));
        }

        public bool ShowHeader
        {
            get => (bool)GetValue(ShowHeaderProperty);
            set => SetValue(ShowHeaderProperty, value);
        }

        public DataTemplate ConditionalHeader
        {
            get => (DataTemplate)GetValue(ConditionalHeaderProperty);
            set => SetValue(ConditionalHeaderProperty, value);
        }

        /// <summary>Builds the header again, for the current ShowHeader.</summary>
        public void RefreshHeader()
        {
            // With no ConditionalHeader, the current HeaderTemplate is kept. Otherwise, ShowHeader
            // true gives ConditionalHeader and false gives null, which means no header.
            var header = ConditionalHeader == null ? HeaderTemplate : ShowHeader ? ConditionalHeader : null;
            // Clearing first makes the list see a change even when header is the same template, so
            // the header is built again.
            HeaderTemplate = null;
            HeaderTemplate = header;
        }

        private DataTemplate CreateItemTemplate(bool selected)
        {
            return new DataTemplate(() =>
            {
                // The resource dictionary is read each time a row is built, so both style keys
                // must exist in the application resources.
                var resources = Application.Current.Resources;
                var icon = new Icon { VerticalOptions = LayoutOptions.Center };
                icon.SetBinding(Icon.GlyphProperty, nameof(IFolderItem.Icon));
                var name = new Label { Style = (Style)resources["HeaderLabelStyle"], LineBreakMode = LineBreakMode.TailTruncation };
                name.SetBinding(Label.TextProperty, nameof(IFolderItem.DisplayName));
                var status = new Label { Style = (Style)resources["CollectionViewItemLabelStyle"] };
                status.SetBinding(Label.TextProperty, nameof(IFolderItem.StatusAsString));

                var grid = new Grid
                {
                    Padding = new Thickness(16, 8),
                    ColumnSpacing = 16,
                    RowSpacing = 0,
                    VerticalOptions = LayoutOptions.Center,
                    ColumnDefinitions = { new ColumnDefinition { Width = GridLength.Auto }, new ColumnDefinition { Width = GridLength.Star } }
                };
                grid.Children.Add(icon, 0, 0);
                // The icon spans both rows, so it sits beside the name and the status line
                // together.
                Grid.SetRowSpan(icon, 2);
                grid.Children.Add(name, 1, 0);
                grid.Children.Add(status, 1, 1);

                var card = new ListItemCard { CardContent = grid, Selected = selected };
                // Bound to the list itself rather than the row's item, so every card shows or
                // hides its check box as the list enters or leaves multi-select.
                card.SetBinding(ListItemCard.MultiSelectEnabledProperty, new Binding(nameof(MultiSelectEnabled), source: this));
                // Its long press starts multi-selection.
                return new SelectableContentView { Content = card };
            });
        }

        private static void OnHeaderChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Only acts once ConditionalHeader is set, so a list that uses a plain HeaderTemplate
            // is never changed by ShowHeader.
            var list = (FolderListview)bindable;
            if (list.ConditionalHeader != null)
            {
                list.RefreshHeader();
            }
        }
    }
}
