/*
 * Builds in code the row template for this control's overview list. Each row is a selectable
 * wrapper holding a 50-unit-high card. The card's four-column grid shows an item's code, its
 * description and two amounts. Tapping a card runs the control's ItemSelectedCommand with that
 * row's item. Labels bind by IOverviewItem property names, and both amounts pass through a
 * converter fetched from resources.
 */
using SOLTALIX.App.Core.Models.View;
using SOLTALIX.App.Core.ViewModels.WinstEnVerlies;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SOLTALIX.App.Core.Ui.Controls
{
    public partial class OverzichtenControl : ContentView
    {
        /// <summary>
        /// The template calls the factory once per row view it creates, so each row gets its own
        /// control tree and gesture.
        /// </summary>
        private DataTemplate CreateOverviewItemTemplate()
        {
            return new DataTemplate(CreateOverviewItemView);
        }

        private object CreateOverviewItemView()
        {
            var selectableView = new SelectableContentView();
            // Rows start unselected, and multi-select is switched off on the card.
            selectableView.SetValue(SelectableContentView.SelectedProperty, false);

            var card = new ListItemCard();
            card.SetValue(ListItemCard.SelectedProperty, false);
            card.SetValue(ListItemCard.MultiSelectEnabledProperty, false);
            card.HeightRequest = 50d;

            var tapGesture = new TapGestureRecognizer();
            // The source is the control itself, not the row, because the row's binding context is
            // the item.
            tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("ItemSelectedCommand", source: this));
            // "." binds to the whole item, so the command receives the item itself.
            tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            card.GestureRecognizers.Add(tapGesture);

            var grid = new Grid
            {
                Padding = new Thickness(16d, 0d),
                VerticalOptions = LayoutOptions.Center,
                ColumnSpacing = 8d
            };
            // Star widths 1:2:2:2 split the free width into sevenths. For example, a 756-wide grid
            // loses 32 to padding and 24 to three spacings, leaving 700: 100 for the code column
            // and 200 for each of the others.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });

            var codeLabel = new Label();
            Grid.SetColumn(codeLabel, 0);
            codeLabel.SetBinding(Label.TextProperty, new Binding(nameof(IOverviewItem.Code)));
            codeLabel.TextDecorations = TextDecorations.Underline;
            codeLabel.FontSize = 12d;
            grid.Children.Add(codeLabel);

            var omschrijvingLabel = new Label();
            Grid.SetColumn(omschrijvingLabel, 1);
            omschrijvingLabel.SetBinding(Label.TextProperty, new Binding(nameof(IOverviewItem.Omschrijving)));
            // Tail truncation keeps long descriptions within the fixed row height.
            omschrijvingLabel.Style = (Style)FindResource("MultiLineLabelStyle");
            omschrijvingLabel.LineBreakMode = LineBreakMode.TailTruncation;
            omschrijvingLabel.FontSize = 12d;
            grid.Children.Add(omschrijvingLabel);

            var bedragLinksLabel = new Label();
            Grid.SetColumn(bedragLinksLabel, 2);
            // End alignment right-aligns the two amount columns.
            bedragLinksLabel.HorizontalTextAlignment = TextAlignment.End;
            bedragLinksLabel.SetBinding(Label.TextProperty, new Binding(
                nameof(IOverviewItem.BedragLinks),
                converter: (IValueConverter)FindResource("DecimalToCurrencyConverter"),
                converterParameter: ""));
            bedragLinksLabel.FontSize = 12d;
            grid.Children.Add(bedragLinksLabel);

            var bedragRechtsLabel = new Label();
            Grid.SetColumn(bedragRechtsLabel, 3);
            bedragRechtsLabel.HorizontalTextAlignment = TextAlignment.End;
            bedragRechtsLabel.SetBinding(Label.TextProperty, new Binding(
                nameof(IOverviewItem.BedragRechts),
                converter: (IValueConverter)FindResource("DecimalToCurrencyConverter"),
                converterParameter: ""));
            bedragRechtsLabel.FontSize = 12d;
            grid.Children.Add(bedragRechtsLabel);

            card.CardContent = grid;
            // The card becomes the wrapper's content, and the wrapper is the row's root view.
            selectableView.SetValue(ContentView.ContentProperty, card);
            return selectableView;
        }
    }
}
