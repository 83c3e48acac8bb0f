/*
 * Builds the visual tree for one balance overview list item in code. The tree is a white vertical
 * stack holding a four-column row for a single balance line, a one-unit-high separator, and a
 * second four-column row for the totals. Both rows come from the same grid factory, so their
 * columns line up. Column 0 is left empty and the labels sit in columns 1 to 3. Styles, converters
 * and colours are looked up by key, first in the dictionary given to the constructor and then in
 * the application resources; a missing key throws.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SOLTALIX.App.Core.Ui.Templates
{
    public partial class ListViewTemplates : ResourceDictionary
    {
        private sealed class BalanceOverviewTemplate
        {
            /// <summary>
            /// May be null; FindResource then skips it and searches only the application resources.
            /// </summary>
            private readonly ResourceDictionary resources;

            public BalanceOverviewTemplate(ResourceDictionary resources)
            {
                this.resources = resources;
            }

            /// <summary>
            /// Each call creates a fresh tree, so no two cells share labels. Any of the keys
            /// "LightLabelStyle", "DecimalToCurrencyConverter", "Primary" and "Language" that
            /// cannot be found makes this call throw KeyNotFoundException.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var root = new StackLayout
                {
                    BackgroundColor = Color.White
                };

                var lineGrid = CreateRowGrid();

                var descriptionLabel = new Label
                {
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(descriptionLabel, 1);
                descriptionLabel.SetBinding(Label.TextProperty,
                    new Binding("Presentation.Overzicht.SaldoRegel.GrootboekRekeningOmschrijving"));
                // FontSize is set after the style, and a locally set value takes precedence over a
                // style setter, so these labels stay at 12 whatever size the style gives.
                descriptionLabel.Style = (Style)FindResource("LightLabelStyle");
                descriptionLabel.FontSize = 12d;
                lineGrid.Children.Add(descriptionLabel);

                var debitLabel = new Label
                {
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.End
                };
                Grid.SetColumn(debitLabel, 2);
                // The line amounts pass an empty string as the converter parameter, while the
                // total amounts below pass none, so the converter sees "" here and null there.
                debitLabel.SetBinding(Label.TextProperty,
                    new Binding("Presentation.Overzicht.SaldoRegel.BedragDebet",
                        converter: (IValueConverter)FindResource("DecimalToCurrencyConverter"),
                        converterParameter: ""));
                debitLabel.FontSize = 12d;
                lineGrid.Children.Add(debitLabel);

                var creditLabel = new Label
                {
                    HorizontalTextAlignment = TextAlignment.End
                };
                Grid.SetColumn(creditLabel, 3);
                creditLabel.SetBinding(Label.TextProperty,
                    new Binding("Presentation.Overzicht.SaldoRegel.BedragCredit",
                        converter: (IValueConverter)FindResource("DecimalToCurrencyConverter"),
                        converterParameter: ""));
                creditLabel.VerticalOptions = LayoutOptions.Center;
                creditLabel.FontSize = 12d;
                lineGrid.Children.Add(creditLabel);

                root.Children.Add(lineGrid);

                var separator = new StackLayout
                {
                    HeightRequest = 1d
                };
                // This is an unboxing cast, so the "Primary" resource must hold a Color or an
                // InvalidCastException is thrown.
                separator.BackgroundColor = (Color)FindResource("Primary");
                root.Children.Add(separator);

                var totalGrid = CreateRowGrid();

                var totalCaptionLabel = new Label
                {
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(totalCaptionLabel, 1);
                // The caption text comes from the "Language" converter with parameter "Total",
                // applied to the item's SharedTextSource value.
                totalCaptionLabel.SetBinding(Label.TextProperty,
                    new Binding("SharedTextSource",
                        converter: (IValueConverter)FindResource("Language"),
                        converterParameter: "Total"));
                totalCaptionLabel.Style = (Style)FindResource("LightLabelStyle");
                totalCaptionLabel.FontSize = 12d;
                totalGrid.Children.Add(totalCaptionLabel);

                var totalDebitLabel = new Label
                {
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.End
                };
                Grid.SetColumn(totalDebitLabel, 2);
                totalDebitLabel.SetBinding(Label.TextProperty,
                    new Binding("Presentation.Overzicht.TotalDebet",
                        converter: (IValueConverter)FindResource("DecimalToCurrencyConverter")));
                totalDebitLabel.FontSize = 12d;
                totalGrid.Children.Add(totalDebitLabel);

                var totalCreditLabel = new Label
                {
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.End
                };
                Grid.SetColumn(totalCreditLabel, 3);
                totalCreditLabel.SetBinding(Label.TextProperty,
                    new Binding("Presentation.Overzicht.TotalCredit",
                        converter: (IValueConverter)FindResource("DecimalToCurrencyConverter")));
                totalCreditLabel.FontSize = 12d;
                totalGrid.Children.Add(totalCreditLabel);

                root.Children.Add(totalGrid);

                return root;
            }

            /// <summary>
            /// Star widths of 1:2:2:2 divide what remains after the margins and spacing into
            /// sevenths. For example, on a 375-wide item, 375 − 32 margin − 24 spacing leaves 319,
            /// giving about 45.6 for column 0 and 91.1 for each of the other three.
            /// </summary>
            private static Grid CreateRowGrid()
            {
                var grid = new Grid
                {
                    Margin = new Thickness(16d, 0d),
                    HeightRequest = 50d,
                    ColumnSpacing = 8d
                };
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1d, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2d, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2d, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2d, GridUnitType.Star) });
                return grid;
            }

            private object FindResource(string key)
            {
                // The dictionary given to the constructor is checked first, so its entries
                // override application-level entries with the same key.
                if (resources != null && resources.TryGetValue(key, out var value))
                {
                    return value;
                }

                // Both the application and its resource dictionary can be absent, for example
                // before an application object exists, so each is checked before lookup.
                if (Application.Current != null && Application.Current.Resources != null
                    && Application.Current.Resources.TryGetValue(key, out value))
                {
                    return value;
                }

                // Reached only when neither dictionary holds the key.
                throw new KeyNotFoundException($"StaticResource not found for key {key}");
            }
        }
    }
}
