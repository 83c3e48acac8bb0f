// ReSharper disable once RedundantUsingDirective
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SOLTALIX.App.Core.Ui.Controls
{
    /// <inheritdoc cref="Xamarin.Forms.ContentView" />
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OverzichtenControl : ContentView
    {
        private OverzichtenControl This;
        private ScrollView ScrollViewControl;
        private StackLayout HeaderStackLayout;

        public OverzichtenControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Builds the view in code; the root layout's BindingContext is this control, so "Headers"
        /// and "Overview" paths resolve against its own properties.
        /// </summary>
        private void InitializeComponent()
        {
            var appResources = Application.Current.Resources;

            var groupTemplate = new DataTemplate(CreateGroupTemplate);
            var rowTemplate = new DataTemplate(CreateRowTemplate);
            Resources = new ResourceDictionary
            {
                { "GroupTemplate", groupTemplate },
                { "RowTemplate", rowTemplate }
            };

            This = this;

            // Column headers
            var headerGrid = new Grid
            {
                Margin = new Thickness(16, 8, 16, 12),
                VerticalOptions = LayoutOptions.End,
                ColumnSpacing = 8,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) }
                }
            };

            for (var column = 0; column < 4; column++)
            {
                var headerLabel = new Label
                {
                    Style = (Style)appResources["HeaderLabelStyle"],
                    FontSize = 12
                };
                if (column >= 2)
                {
                    headerLabel.HorizontalTextAlignment = TextAlignment.End;
                }
                headerLabel.SetBinding(Label.TextProperty, $"Headers[{column}]");
                Grid.SetColumn(headerLabel, column);
                headerGrid.Children.Add(headerLabel);
            }

            HeaderStackLayout = new StackLayout
            {
                BackgroundColor = (Color)appResources["EbBackgroundColor"],
                Children = { headerGrid }
            };

            // Groups
            var groupsStackLayout = new StackLayout { Spacing = 0 };
            groupsStackLayout.SetBinding(BindableLayout.ItemsSourceProperty, "Overview.Groups");
            BindableLayout.SetItemTemplate(groupsStackLayout, groupTemplate);

            // Balance row
            var nullToBoolConverter = (IValueConverter)appResources["NullToBoolConverter"];
            var currencyConverter = (IValueConverter)appResources["DecimalToCurrencyConverter"];

            var saldoGrid = new Grid
            {
                Margin = new Thickness(16, 0),
                HeightRequest = 50,
                ColumnSpacing = 8,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) }
                }
            };
            saldoGrid.SetBinding(IsVisibleProperty, new Binding("Overview.SaldoItem", converter: nullToBoolConverter));

            var saldoDescriptionLabel = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                FontSize = 12
            };
            saldoDescriptionLabel.SetBinding(Label.TextProperty, "Overview.SaldoItem.Omschrijving");
            Grid.SetColumn(saldoDescriptionLabel, 1);
            saldoGrid.Children.Add(saldoDescriptionLabel);

            var saldoLeftLabel = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.End,
                FontSize = 12
            };
            saldoLeftLabel.SetBinding(Label.TextProperty,
                new Binding("Overview.SaldoItem.BedragLinks", converter: currencyConverter, converterParameter: ""));
            Grid.SetColumn(saldoLeftLabel, 2);
            saldoGrid.Children.Add(saldoLeftLabel);

            var saldoRightLabel = new Label
            {
                HorizontalTextAlignment = TextAlignment.End,
                VerticalOptions = LayoutOptions.Center,
                FontSize = 12
            };
            saldoRightLabel.SetBinding(Label.TextProperty,
                new Binding("Overview.SaldoItem.BedragRechts", converter: currencyConverter, converterParameter: ""));
            Grid.SetColumn(saldoRightLabel, 3);
            saldoGrid.Children.Add(saldoRightLabel);

            var saldoDivider = new BoxView
            {
                HeightRequest = 1,
                BackgroundColor = (Color)appResources["Primary12"]
            };
            saldoDivider.SetBinding(IsVisibleProperty, new Binding("Overview.SaldoItem", converter: nullToBoolConverter));

            // Totals row
            var totalsGrid = new Grid
            {
                Padding = new Thickness(16, 0),
                HeightRequest = 50,
                BackgroundColor = (Color)appResources["EbBackgroundColor"],
                ColumnSpacing = 8,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) }
                }
            };

            var totalLeftLabel = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.End,
                Style = (Style)appResources["HeaderLabelStyle"],
                FontSize = 12
            };
            totalLeftLabel.SetBinding(Label.TextProperty,
                new Binding("Overview.TotalLinks", converter: currencyConverter, converterParameter: ""));
            Grid.SetColumn(totalLeftLabel, 2);
            totalsGrid.Children.Add(totalLeftLabel);

            var totalRightLabel = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.End,
                Style = (Style)appResources["HeaderLabelStyle"],
                FontSize = 12
            };
            totalRightLabel.SetBinding(Label.TextProperty,
                new Binding("Overview.TotalRechts", converter: currencyConverter, converterParameter: ""));
            Grid.SetColumn(totalRightLabel, 3);
            totalsGrid.Children.Add(totalRightLabel);

            var footerStackLayout = new StackLayout
            {
                BackgroundColor = Color.White,
                Spacing = 0,
                Children = { saldoGrid, saldoDivider, totalsGrid }
            };

            var rootStackLayout = new StackLayout
            {
                Spacing = 0,
                BindingContext = This,
                Children = { HeaderStackLayout, groupsStackLayout, footerStackLayout }
            };

            ScrollViewControl = new ScrollView { Content = rootStackLayout };
            Content = ScrollViewControl;
        }
    }
}
