/*
 * Builds the column-header row for a ledger list as a four-column Grid of localized labels. Each
 * label binds its text to "TextSource" through the "Language" converter, passing its key as the
 * converter parameter. Styles and converters are looked up first in the parent values given to the
 * constructor, then in the application resources, and a missing key throws.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace SOLTALIX.App.Core.Ui.Templates
{
    public partial class ListViewTemplates : ResourceDictionary
    {
        private sealed partial class LedgerHeaderTemplate
        {
            /// <summary>
            /// Searched in the order given, so a key in an earlier entry hides the same key in a
            /// later one.
            /// </summary>
            private readonly object[] parentValues;

            public LedgerHeaderTemplate(params object[] parentValues)
            {
                this.parentValues = parentValues;
            }

            internal object LoadDataTemplate()
            {
                var grid = new Grid
                {
                    Margin = new Thickness(16d, 0d, 16d, 12d),
                    VerticalOptions = LayoutOptions.End,
                    ColumnSpacing = 8d
                };
                // Star widths split the space 1:2:2:2. For example, 700 units inside the margin,
                // minus three 8-unit gaps, leaves 676, giving about 96.6 for the first column and
                // 193.1 for each of the others.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1d, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2d, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2d, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2d, GridUnitType.Star) });

                grid.Children.Add(CreateHeaderLabel(0, "Code"));
                grid.Children.Add(CreateHeaderLabel(1, "Description"));

                var lossLabel = CreateHeaderLabel(2, "Verlies");
                // Only the two amount columns are end-aligned.
                lossLabel.HorizontalTextAlignment = TextAlignment.End;
                grid.Children.Add(lossLabel);

                var profitLabel = CreateHeaderLabel(3, "Winst");
                profitLabel.HorizontalTextAlignment = TextAlignment.End;
                grid.Children.Add(profitLabel);

                return grid;
            }

            private Label CreateHeaderLabel(int column, string textKey)
            {
                var label = new Label();
                label.SetValue(Grid.ColumnProperty, column);
                label.Style = (Style)FindResource("HeaderLabelStyle");
                // The path resolves against the label's BindingContext, and the converter turns
                // that value plus the key into the shown text.
                var binding = new Binding("TextSource")
                {
                    Converter = (IValueConverter)FindResource("Language"),
                    ConverterParameter = textKey
                };
                label.SetBinding(Label.TextProperty, binding);
                // This is a local value, so it takes precedence over any FontSize set by the
                // style.
                label.FontSize = 12d;
                return label;
            }

            private object FindResource(string key)
            {
                foreach (var parent in parentValues)
                {
                    // The Resources null check lets elements without their own dictionary be
                    // skipped.
                    if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var elementValue))
                        return elementValue;
                    if (parent is ResourceDictionary dictionary && dictionary.TryGetValue(key, out var dictionaryValue))
                        return dictionaryValue;
                }

                var applicationResources = Application.Current?.Resources;
                if (applicationResources != null && applicationResources.TryGetValue(key, out var applicationValue))
                    return applicationValue;

                // An unresolved key makes the whole template load fail.
                throw new KeyNotFoundException($"StaticResource not found for key {key}");
            }
        }
    }
}
