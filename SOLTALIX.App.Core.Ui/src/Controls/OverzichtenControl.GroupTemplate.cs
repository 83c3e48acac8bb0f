/*
 * Builds, in code, the template used for each group of an overview list: a header showing the
 * group label, the group's rows drawn from a shared row template, and a totals footer with two
 * currency amounts. Colors, styles, converters and the row template are all fetched by key through
 * FindResource, which checks this control's resources before the application's. Header and footer
 * visibility both follow GroupLabel through the same converter, so the two show or hide together.
 */
using SOLTALIX.App.Core.Constants;
using SOLTALIX.App.Core.Models.View;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace SOLTALIX.App.Core.Ui.Controls
{
    public partial class OverzichtenControl : ContentView
    {
        private DataTemplate CreateGroupTemplate()
        {
            // The factory runs for every group view the template creates, so each group gets its
            // own fresh set of views.
            return new DataTemplate(() =>
            {
                var groupLayout = new StackLayout { Spacing = 0 };
                // A separate name scope per template instance keeps the "GroupHeader" name
                // registered below from colliding between groups.
                var nameScope = new NameScope();
                NameScope.SetNameScope(groupLayout, nameScope);

                // The casts on FindResource results throw if a resource under that key has a
                // different type.
                var groupHeader = new StackLayout
                {
                    StyleId = "GroupHeader",
                    BackgroundColor = (Color)FindResource("EbBackgroundColor"),
                    HeightRequest = 50
                };
                ((INameScope)nameScope).RegisterName("GroupHeader", groupHeader);
                groupHeader.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding(nameof(IOverviewGroup.GroupLabel), converter: (IValueConverter)FindResource("NullToBoolConverter")));

                var groupLabel = new Label
                {
                    FontSize = 12,
                    VerticalTextAlignment = TextAlignment.End,
                    HeightRequest = 40,
                    Margin = new Thickness(16, 0),
                    Style = (Style)FindResource("LightLabelStyle"),
                    Padding = new Thickness(0, 0, 0, 4)
                };
                groupLabel.SetBinding(Label.TextProperty, nameof(IOverviewGroup.GroupLabel));
                Grid.SetColumn(groupLabel, 0);
                groupHeader.Children.Add(groupLabel);
                groupLayout.Children.Add(groupHeader);

                var itemsLayout = new StackLayout { Spacing = 0 };
                // Each item of the group's Items collection becomes a row, and that item is the
                // row's binding context.
                itemsLayout.SetBinding(BindableLayout.ItemsSourceProperty, nameof(IOverviewGroup.Items));
                // The row template is set once rather than bound, so every group uses the same
                // RowTemplate resource.
                itemsLayout.SetValue(BindableLayout.ItemTemplateProperty, FindResource("RowTemplate"));
                groupLayout.Children.Add(itemsLayout);

                var totalsLayout = new StackLayout
                {
                    BackgroundColor = (Color)FindResource("EbBackgroundColor"),
                    HeightRequest = 51
                };
                totalsLayout.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding(nameof(IOverviewGroup.GroupLabel), converter: (IValueConverter)FindResource("NullToBoolConverter")));

                // Columns split the width 1:2:2:2, with column 0 left empty to indent "Totaal".
                // For example, at 360 wide, 32 of padding and three 8-unit gaps leave 304, giving
                // about 43 for column 0 and about 87 for each other column.
                var totalsGrid = new Grid
                {
                    Padding = new Thickness(16, 0),
                    VerticalOptions = LayoutOptions.Center,
                    HeightRequest = 40,
                    ColumnSpacing = 8,
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) }
                    }
                };

                var totalLabel = new Label
                {
                    VerticalOptions = LayoutOptions.Center,
                    Text = "Totaal",
                    Style = (Style)FindResource("LightLabelStyle"),
                    FontSize = 12
                };
                Grid.SetColumn(totalLabel, 1);
                totalsGrid.Children.Add(totalLabel);

                var totalLeftLabel = new Label
                {
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.End,
                    FontSize = 12
                };
                Grid.SetColumn(totalLeftLabel, 2);
                // Left and right totals use the same currency converter, and their end alignment
                // lines up their right edges.
                totalLeftLabel.SetBinding(Label.TextProperty,
                    new Binding(nameof(IOverviewGroup.TotaalLinks), converter: (IValueConverter)FindResource("DecimalToCurrencyConverter")));
                totalsGrid.Children.Add(totalLeftLabel);

                var totalRightLabel = new Label
                {
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.End,
                    FontSize = 12
                };
                Grid.SetColumn(totalRightLabel, 3);
                totalRightLabel.SetBinding(Label.TextProperty,
                    new Binding(nameof(IOverviewGroup.TotaalRechts), converter: (IValueConverter)FindResource("DecimalToCurrencyConverter")));
                totalsGrid.Children.Add(totalRightLabel);

                totalsLayout.Children.Add(totalsGrid);

                // A one-unit line in the Primary12 color closes the footer, below the totals grid.
                var separator = new BoxView
                {
                    HeightRequest = 1,
                    BackgroundColor = (Color)FindResource("Primary12"),
                    VerticalOptions = LayoutOptions.StartAndExpand
                };
                totalsLayout.Children.Add(separator);

                groupLayout.Children.Add(totalsLayout);
                return groupLayout;
            });
        }

        /// <summary>
        /// Local resources win, so this control can override an application-wide key; a key found
        /// in neither dictionary makes the indexer below throw.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources.TryGetValue(key, out var value))
            {
                return value;
            }

            return Application.Current.Resources[key];
        }
    }
}
