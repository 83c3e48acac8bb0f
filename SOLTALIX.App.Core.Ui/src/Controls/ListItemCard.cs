/*
 * A row container laid out as a two-column grid. The first column holds an auto-width check icon,
 * hidden unless MultiSelectEnabled is true; the second holds a ContentView with CardContent.
 * Selected drives both the check icon's glyph and the background, which comes from the
 * "Primary12Solid" or the "CardBackground" resource. The child views are created in the
 * constructor before any property callback can run, and the callbacks write straight into them.
 */
using Xamarin.Forms;

namespace SOLTALIX.App.Core.Ui.Controls
{
    /// <summary>
    /// A list row around CardContent. Selected rows get the selection background; with
    /// MultiSelectEnabled a check box before the content shows whether the row is selected.
    /// </summary>
    [ContentProperty(nameof(CardContent))]
    public class ListItemCard : ContentView
    {
        /// <summary>
        /// Glyphs for the check icon, chosen by Selected.
        /// </summary>
        private const string CheckedGlyph = "\uE834";
        private const string UncheckedGlyph = "\uE835";

        public static readonly BindableProperty CardContentProperty =
            BindableProperty.Create(nameof(CardContent), typeof(View), typeof(ListItemCard),
                propertyChanged: (bindable, oldValue, newValue) => ((ListItemCard)bindable)._contentView.Content = (View)newValue);

        public static readonly BindableProperty SelectedProperty =
            BindableProperty.Create(nameof(Selected), typeof(bool), typeof(ListItemCard), false,
                propertyChanged: (bindable, oldValue, newValue) => ((ListItemCard)bindable).UpdateSelected());

        public static readonly BindableProperty MultiSelectEnabledProperty =
            BindableProperty.Create(nameof(MultiSelectEnabled), typeof(bool), typeof(ListItemCard), false,
                propertyChanged: (bindable, oldValue, newValue) => ((ListItemCard)bindable)._checkIcon.IsVisible = (bool)newValue);

        private readonly Icon _checkIcon;
        private readonly ContentView _contentView;

        public ListItemCard()
        {
            // Left margin only, so the icon stands off the card's edge while the content starts
            // right after it.
            _checkIcon = new Icon
            {
                Margin = new Thickness(16, 0, 0, 0),
                VerticalOptions = LayoutOptions.Center,
                IsVisible = false
            };
            _contentView = new ContentView();

            var grid = new Grid
            {
                ColumnSpacing = 0,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };
            grid.Children.Add(_checkIcon, 0, 0);
            grid.Children.Add(_contentView, 1, 0);
            Content = grid;

            // Selected defaults to false and its callback runs only on a change, so this call sets
            // the unchecked glyph and the card background from the start.
            UpdateSelected();
        }

        public View CardContent
        {
            get => (View)GetValue(CardContentProperty);
            set => SetValue(CardContentProperty, value);
        }

        public bool Selected
        {
            get => (bool)GetValue(SelectedProperty);
            set => SetValue(SelectedProperty, value);
        }

        public bool MultiSelectEnabled
        {
            get => (bool)GetValue(MultiSelectEnabledProperty);
            set => SetValue(MultiSelectEnabledProperty, value);
        }

        private void UpdateSelected()
        {
            _checkIcon.Glyph = Selected ? CheckedGlyph : UncheckedGlyph;
            // Dynamic resources, so the colours follow later changes to those resource keys.
            SetDynamicResource(BackgroundColorProperty, Selected ? "Primary12Solid" : "CardBackground");
        }
    }
}
