/*
 * Builds a horizontal row of an icon and a text label that share one AddCommand, so a tap on
 * either one runs it. The label shows AddText in the app's primary colour. Both properties reach
 * the children through bindings with this control as source, so setting them later still updates
 * the row.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace SOLTALIX.App.Core.Ui.Controls
{
    /// <summary>
    /// A "+ AddText" row under a list of rows; tapping it runs AddCommand.
    /// </summary>
    public class AddRowButton : ContentView
    {
        /// <summary>
        /// Glyph shown by the icon at the start of the row.
        /// </summary>
        private const string AddGlyph = "\uE145";

        public static readonly BindableProperty AddCommandProperty =
            BindableProperty.Create(nameof(AddCommand), typeof(ICommand), typeof(AddRowButton));

        public static readonly BindableProperty AddTextProperty =
            BindableProperty.Create(nameof(AddText), typeof(string), typeof(AddRowButton));

        public AddRowButton()
        {
            var label = new LabelButton { VerticalTextAlignment = TextAlignment.Center };
            // A dynamic resource, so the colour follows a later change of the "Primary" resource.
            label.SetDynamicResource(Label.TextColorProperty, "Primary");
            label.SetBinding(Label.TextProperty, new Binding(nameof(AddText), source: this));
            label.SetBinding(LabelButton.CommandProperty, new Binding(nameof(AddCommand), source: this));

            var icon = new Icon { Glyph = AddGlyph, Size = 20 };
            // Icon derives from LabelButton, so it takes the same command property as the label.
            icon.SetBinding(LabelButton.CommandProperty, new Binding(nameof(AddCommand), source: this));

            Content = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 8,
                Children = { icon, label }
            };
        }

        public ICommand AddCommand
        {
            get => (ICommand)GetValue(AddCommandProperty);
            set => SetValue(AddCommandProperty, value);
        }

        public string AddText
        {
            get => (string)GetValue(AddTextProperty);
            set => SetValue(AddTextProperty, value);
        }
    }
}
