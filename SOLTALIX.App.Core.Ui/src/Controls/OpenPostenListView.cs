/*
 * A multi-select list with rows of a fixed 76 units that loads more items automatically when
 * scrolled to the end. Each row is a ListItemCard with its check box hidden, holding a two-by-two
 * grid. The top line shows the invoice number and the outstanding amount. The bottom line shows
 * the company and the due date. Converters from the application resources format the amount and
 * the date.
 */
using SOLTALIX.App.Core.Models;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;

namespace SOLTALIX.App.Core.Ui.Controls
{
    /// <summary>
    /// The list of open posten: one card per OpenPost (invoice number and outstanding amount,
    /// company and due date), loading more when scrolled to the end.
    /// </summary>
    public class OpenPostenListView : MultiSelectListView
    {
        public OpenPostenListView()
        {
            // Every row gets this height, so the card's two lines must fit into it.
            ItemSize = 76;
            LoadMoreOption = LoadMoreOption.AutoOnScroll;
            ItemTemplate = new DataTemplate(CreateItemView);
        }

        private static object CreateItemView()
        {
            var resources = Application.Current.Resources;
            // Read each time a row is built, so "DecimalToCurrencyConverter" and
            // "DateTimeConverter" must exist in the application resources.
            var currency = (IValueConverter)resources["DecimalToCurrencyConverter"];
            var grid = new Grid
            {
                Padding = new Thickness(16, 4),
                RowSpacing = 4,
                VerticalOptions = LayoutOptions.Center,
                ColumnDefinitions = { new ColumnDefinition { Width = GridLength.Star }, new ColumnDefinition { Width = GridLength.Auto } }
            };
            grid.Children.Add(CreateLabel("HeaderLabelStyle", new Binding(nameof(OpenPost.MutatieFactuurNummer))), 0, 0);
            // The amount sits in the auto-width column, so it keeps its full width and the invoice
            // number beside it is the one that truncates.
            grid.Children.Add(CreateLabel("HeaderLabelStyle", new Binding(nameof(OpenPost.OpenstaandBedrag), converter: currency)), 1, 0);
            grid.Children.Add(CreateLabel("CollectionViewItemLabelStyle", new Binding(nameof(OpenPost.Bedrijf))), 0, 1);
            grid.Children.Add(CreateLabel("CollectionViewItemLabelStyle",
                new Binding(nameof(OpenPost.Vervaldatum), converter: (IValueConverter)resources["DateTimeConverter"])), 1, 1);
            // Check box off, so rows never show one even if the list is in multi-select.
            return new ListItemCard { CardContent = grid, MultiSelectEnabled = false };
        }

        private static Label CreateLabel(string style, Binding text)
        {
            // Tail truncation keeps each value on one line, so the row fits within ItemSize.
            var label = new Label { Style = (Style)Application.Current.Resources[style], LineBreakMode = LineBreakMode.TailTruncation };
            label.SetBinding(Label.TextProperty, text);
            return label;
        }
    }
}
