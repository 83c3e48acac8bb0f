/*
 * A settings row laid out as a three-column grid. It holds a 24 by 24 image in an auto column, the
 * text label filling the middle, and a ContentView in an auto column that hosts RightView. Text
 * and ImageSource reach their views through bindings with this control as source, while the
 * property callback places RightView. The image stays hidden until ImageSource is set to a
 * non-null value, so a row without one shows no empty image box.
 */
using Xamarin.Forms;

namespace SOLTALIX.App.Core.Ui.Controls
{
    /// <summary>
    /// A settings or menu row: an optional image, the text, and RightView (a chevron, a switch)
    /// at the end.
    /// </summary>
    public class SettingItem : ContentView
    {
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(SettingItem));

        public static readonly BindableProperty ImageSourceProperty =
            BindableProperty.Create(nameof(ImageSource), typeof(ImageSource), typeof(SettingItem),
                propertyChanged: (bindable, oldValue, newValue) => ((SettingItem)bindable)._image.IsVisible = newValue != null);

        public static readonly BindableProperty RightViewProperty =
            BindableProperty.Create(nameof(RightView), typeof(View), typeof(SettingItem),
                propertyChanged: (bindable, oldValue, newValue) => ((SettingItem)bindable)._rightView.Content = (View)newValue);

        private readonly Image _image;
        private readonly ContentView _rightView;

        public SettingItem()
        {
            // Hidden from the start because ImageSource begins null and its callback runs only on
            // a change.
            _image = new Image { WidthRequest = 24, HeightRequest = 24, VerticalOptions = LayoutOptions.Center, IsVisible = false };
            // The binding keeps Source in step, while the ImageSource callback handles visibility
            // separately.
            _image.SetBinding(Image.SourceProperty, new Binding(nameof(ImageSource), source: this));

            var label = new Label { FontSize = 16, VerticalTextAlignment = TextAlignment.Center };
            label.SetBinding(Label.TextProperty, new Binding(nameof(Text), source: this));

            // Centred vertically, so a right view of another height lines up with the text.
            _rightView = new ContentView { VerticalOptions = LayoutOptions.Center };

            var grid = new Grid
            {
                Padding = new Thickness(16, 12),
                ColumnSpacing = 16,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };
            grid.Children.Add(_image, 0, 0);
            grid.Children.Add(label, 1, 0);
            grid.Children.Add(_rightView, 2, 0);
            Content = grid;
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public ImageSource ImageSource
        {
            get => (ImageSource)GetValue(ImageSourceProperty);
            set => SetValue(ImageSourceProperty, value);
        }

        public View RightView
        {
            get => (View)GetValue(RightViewProperty);
            set => SetValue(RightViewProperty, value);
        }
    }
}
