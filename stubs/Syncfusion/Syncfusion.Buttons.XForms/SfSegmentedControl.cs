// Stands in for Syncfusion.XForms.Buttons.SfSegmentedControl and its settings types (Syncfusion,
// paid licence).
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Linq;
using Syncfusion.XForms;
using Xamarin.Forms;

namespace Syncfusion.XForms.Buttons
{
    public enum SegmentDisplayMode
    {
        Text,
        Image,
        ImageWithText
    }

    public class SelectionIndicatorSettings
    {
        public double CornerRadius { get; set; }

        public Color Color { get; set; }
    }

    public class SelectionChangedEventArgs : EventArgs
    {
        public SelectionChangedEventArgs(int index, object value)
        {
            Index = index;
            Value = value;
        }

        public int Index { get; }

        public object Value { get; }
    }

    /// <summary>
    /// A row of segments, one button per item of ItemsSource; tapping one selects it.
    /// SelectedIndex binds two-way by default.
    /// </summary>
    public class SfSegmentedControl : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(
            nameof(ItemsSource), typeof(IEnumerable), typeof(SfSegmentedControl), propertyChanged: OnItemsSourceChanged);

        public static readonly BindableProperty SelectedIndexProperty = BindableProperty.Create(
            nameof(SelectedIndex), typeof(int), typeof(SfSegmentedControl), -1, BindingMode.TwoWay, propertyChanged: OnSelectedIndexChanged);

        /// <summary>
        /// VisibleSegmentsCount, CornerRadius, BorderThickness and BorderColor are only stored in
        /// this stub and never affect the buttons. Syncfusion uses them to size the segments and
        /// draw the rounded border.
        /// </summary>
        public static readonly BindableProperty VisibleSegmentsCountProperty = BindableProperty.Create(
            nameof(VisibleSegmentsCount), typeof(int), typeof(SfSegmentedControl), 0);

        public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create(
            nameof(CornerRadius), typeof(double), typeof(SfSegmentedControl), 0d);

        public static readonly BindableProperty BorderThicknessProperty = BindableProperty.Create(
            nameof(BorderThickness), typeof(double), typeof(SfSegmentedControl), 0d);

        public static readonly BindableProperty BorderColorProperty = BindableProperty.Create(
            nameof(BorderColor), typeof(Color), typeof(SfSegmentedControl), Color.Default);

        public static readonly BindableProperty FontFamilyProperty = BindableProperty.Create(
            nameof(FontFamily), typeof(string), typeof(SfSegmentedControl), propertyChanged: OnLookChanged);

        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(
            nameof(FontSize), typeof(double), typeof(SfSegmentedControl), 0d, propertyChanged: OnLookChanged);

        public static readonly BindableProperty FontColorProperty = BindableProperty.Create(
            nameof(FontColor), typeof(Color), typeof(SfSegmentedControl), Color.Default, propertyChanged: OnLookChanged);

        public static readonly BindableProperty SelectionTextColorProperty = BindableProperty.Create(
            nameof(SelectionTextColor), typeof(Color), typeof(SfSegmentedControl), Color.Default, propertyChanged: OnLookChanged);

        public static readonly BindableProperty SegmentHeightProperty = BindableProperty.Create(
            nameof(SegmentHeight), typeof(double), typeof(SfSegmentedControl), -1d, propertyChanged: OnLookChanged);

        /// <summary>
        /// SelectionAnimationDuration and DisplayMode are only stored, so selection is never
        /// animated and segments always show text. Syncfusion animates its selection indicator and
        /// can show images.
        /// </summary>
        public static readonly BindableProperty SelectionAnimationDurationProperty = BindableProperty.Create(
            nameof(SelectionAnimationDuration), typeof(int), typeof(SfSegmentedControl), 0);

        public static readonly BindableProperty DisplayModeProperty = BindableProperty.Create(
            nameof(DisplayMode), typeof(SegmentDisplayMode), typeof(SfSegmentedControl), SegmentDisplayMode.Text);

        private readonly StackLayout _segments = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 0 };

        public SfSegmentedControl()
        {
            Content = _segments;
        }

        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public int SelectedIndex
        {
            get => (int)GetValue(SelectedIndexProperty);
            set => SetValue(SelectedIndexProperty, value);
        }

        /// <summary>
        /// Nothing reads these settings here, and the selected segment is marked only by bold text
        /// in SelectionTextColor. Syncfusion draws a selection indicator instead.
        /// </summary>
        public SelectionIndicatorSettings SelectionIndicatorSettings { get; set; } = new SelectionIndicatorSettings();

        public int VisibleSegmentsCount
        {
            get => (int)GetValue(VisibleSegmentsCountProperty);
            set => SetValue(VisibleSegmentsCountProperty, value);
        }

        public double CornerRadius
        {
            get => (double)GetValue(CornerRadiusProperty);
            set => SetValue(CornerRadiusProperty, value);
        }

        public double BorderThickness
        {
            get => (double)GetValue(BorderThicknessProperty);
            set => SetValue(BorderThicknessProperty, value);
        }

        public Color BorderColor
        {
            get => (Color)GetValue(BorderColorProperty);
            set => SetValue(BorderColorProperty, value);
        }

        public string FontFamily
        {
            get => (string)GetValue(FontFamilyProperty);
            set => SetValue(FontFamilyProperty, value);
        }

        public double FontSize
        {
            get => (double)GetValue(FontSizeProperty);
            set => SetValue(FontSizeProperty, value);
        }

        public Color FontColor
        {
            get => (Color)GetValue(FontColorProperty);
            set => SetValue(FontColorProperty, value);
        }

        public Color SelectionTextColor
        {
            get => (Color)GetValue(SelectionTextColorProperty);
            set => SetValue(SelectionTextColorProperty, value);
        }

        public double SegmentHeight
        {
            get => (double)GetValue(SegmentHeightProperty);
            set => SetValue(SegmentHeightProperty, value);
        }

        public int SelectionAnimationDuration
        {
            get => (int)GetValue(SelectionAnimationDurationProperty);
            set => SetValue(SelectionAnimationDurationProperty, value);
        }

        public SegmentDisplayMode DisplayMode
        {
            get => (SegmentDisplayMode)GetValue(DisplayModeProperty);
            set => SetValue(DisplayModeProperty, value);
        }

        private static void OnItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (SfSegmentedControl)bindable;
            CollectionEvents.Move(oldValue, newValue, control.OnItemsChanged);
            control.BuildSegments();
        }

        private void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e) => BuildSegments();

        private void BuildSegments()
        {
            _segments.Children.Clear();
            if (ItemsSource == null)
            {
                return;
            }
            var index = 0;
            foreach (var item in ItemsSource)
            {
                var segmentIndex = index++;
                var button = new Button { Text = item?.ToString(), HorizontalOptions = LayoutOptions.FillAndExpand };
                button.Clicked += (sender, e) => SelectedIndex = segmentIndex;
                _segments.Children.Add(button);
            }
            UpdateLook();
        }

        private static void OnSelectedIndexChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (SfSegmentedControl)bindable;
            control.UpdateLook();
            var index = (int)newValue;
            var value = index >= 0 ? control.ItemsSource?.Cast<object>().ElementAtOrDefault(index) : null;
            control.SelectionChanged?.Invoke(control, new SelectionChangedEventArgs(index, value));
        }

        private static void OnLookChanged(BindableObject bindable, object oldValue, object newValue) => ((SfSegmentedControl)bindable).UpdateLook();

        private void UpdateLook()
        {
            for (var i = 0; i < _segments.Children.Count; i++)
            {
                var button = (Button)_segments.Children[i];
                var selected = i == SelectedIndex;
                button.FontFamily = FontFamily;
                button.FontAttributes = selected ? FontAttributes.Bold : FontAttributes.None;
                button.TextColor = selected ? SelectionTextColor : FontColor;
                button.HeightRequest = SegmentHeight;
                if (FontSize > 0)
                {
                    button.FontSize = FontSize;
                }
            }
        }
    }
}
