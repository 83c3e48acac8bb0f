/*
 * Builds a data template whose factory creates one card for each picker item. Each card holds a
 * grid of four stacked text rows, bound to the item's display name and its three extra values,
 * plus an icon in a second column that spans every row. The card's selected state binds to the
 * item's IsSelected. Each row's height binds to the same property as its label, through a
 * converter taken from the application resources. Every resource lookup runs inside the factory,
 * so those resources must already be registered when the list first creates items.
 */
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Models.View;
using SOLTALIX.App.Core.Ui.Controls;
using SOLTALIX.App.Core.Ui.Converters;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SOLTALIX.App.Core.Ui.Templates {
    public partial class ListViewTemplates : ResourceDictionary
    {
        /// <summary>
        /// The lambda does not run here; the DataTemplate calls it each time it creates content for
        /// an item, so every item gets its own card, grid and bindings, resolved against that
        /// item's binding context.
        /// </summary>
        public DataTemplate CreatePickerListItemTemplate() => new DataTemplate(() =>
        {
            // Multi-select is turned off, so the card only reflects the single selected state
            // bound on the next line.
            var card = new ListItemCard
            {
                StyleId = "Card",
                MultiSelectEnabled = false
            };
            card.SetBinding(ListItemCard.SelectedProperty, new Binding(path: nameof(IPickerItem.IsSelected)));

            // Each row height binds to the same property its label shows, so the converter derives
            // the row's height from that value; the rows take indexes 0 to 3 in the order they are
            // added to RowDefinitions.
            var displayNameRow = new RowDefinition();
            displayNameRow.SetBinding(RowDefinition.HeightProperty, new Binding(path: nameof(IPickerItem.DisplayName), converter: (IValueConverter)Application.Current.Resources[nameof(NullOrAutoGridLengthConverter)]));
            var extraInfoValue1Row = new RowDefinition();
            extraInfoValue1Row.SetBinding(RowDefinition.HeightProperty, new Binding(path: nameof(IPickerItem.ExtraInfoValue1), converter: (IValueConverter)Application.Current.Resources[nameof(NullOrAutoGridLengthConverter)]));
            var extraInfoValue2Row = new RowDefinition();
            extraInfoValue2Row.SetBinding(RowDefinition.HeightProperty, new Binding(path: nameof(IPickerItem.ExtraInfoValue2), converter: (IValueConverter)Application.Current.Resources[nameof(NullOrAutoGridLengthConverter)]));
            var extraInfoValue3Row = new RowDefinition();
            extraInfoValue3Row.SetBinding(RowDefinition.HeightProperty, new Binding(path: nameof(IPickerItem.ExtraInfoValue3), converter: (IValueConverter)Application.Current.Resources[nameof(NullOrAutoGridLengthConverter)]));

            // Column 0 takes the remaining width for the text and column 1 sizes to the icon; zero
            // row spacing leaves no gap between the stacked text rows.
            var grid = new Grid
            {
                Padding = new Thickness(16, 0),
                VerticalOptions = LayoutOptions.Center,
                RowSpacing = 0,
                RowDefinitions =
                {
                    displayNameRow,
                    extraInfoValue1Row,
                    extraInfoValue2Row,
                    extraInfoValue3Row
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*") },
                    new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto") }
                }
            };

            // Style keys are looked up by string, and the ResourceDictionary indexer throws when a
            // key is missing, so a missing style fails only when an item is created.
            var displayNameLabel = new Label
            {
                VerticalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("Center"),
                Style = (Style)Application.Current.Resources["HeaderLabelStyle"]
            };
            Grid.SetColumn(displayNameLabel, 0);
            Grid.SetRow(displayNameLabel, 0);
            displayNameLabel.SetBinding(Label.TextProperty, new Binding(path: nameof(IPickerItem.DisplayName)));
            grid.Children.Add(displayNameLabel);

            //ExtraInfoValue1 Label

            var extraInfoValue1Label = new Label
            {
                VerticalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("Center"),
                Style = (Style)Application.Current.Resources["CollectionViewItemLabelStyle"]
            };
            Grid.SetColumn(extraInfoValue1Label, 0);
            // This row index must match the row whose height binds to ExtraInfoValue1, or the
            // label would sit in a row sized by a different value.
            Grid.SetRow(extraInfoValue1Label, 1);
            extraInfoValue1Label.SetBinding(Label.TextProperty, new Binding(path: nameof(IPickerItem.ExtraInfoValue1)));
            grid.Children.Add(extraInfoValue1Label);

            var extraInfoValue2Label = new Label
            {
                VerticalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("Center"),
                Style =  (Style)Application.Current.Resources["CollectionViewItemLabelStyle"]
            };
            Grid.SetColumn(extraInfoValue2Label, 0);
            Grid.SetRow(extraInfoValue2Label, 2);
            extraInfoValue2Label.SetBinding(Label.TextProperty, new Binding(path: nameof(IPickerItem.ExtraInfoValue2)));
            grid.Children.Add(extraInfoValue2Label);

            var extraInfoValue3Label = new Label
            {
                VerticalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("Center"),
                Style = (Style)Application.Current.Resources["CollectionViewItemLabelStyle"]
            };
            Grid.SetColumn(extraInfoValue3Label, 0);
            Grid.SetRow(extraInfoValue3Label, 3);
            extraInfoValue3Label.SetBinding(Label.TextProperty, new Binding(path: nameof(IPickerItem.ExtraInfoValue3)));
            grid.Children.Add(extraInfoValue3Label);

            // The icon starts at row 0 in column 1 and spans all 4 rows, so its centred vertical
            // option places it against the whole text block rather than one row.
            var icon = new Icon
            {
                Glyph = "\uE5CC",
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(icon, 0);
            Grid.SetRowSpan(icon, 4);
            Grid.SetColumn(icon, 1);
            grid.Children.Add(icon);

            // The card, not the grid, is the root view that the template hands back to the list.
            card.CardContent = grid;

            return card;
        });
    }
}
