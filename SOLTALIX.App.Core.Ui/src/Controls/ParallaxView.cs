/*
 * A two-row grid that puts TopContent in an auto-height row above MainContent in a star row. Each
 * sits in its own inner ContentView, which the property callbacks fill. Setting ScrollView
 * subscribes OnScrolled to that scroll view's Scrolled event and drops the previous subscription.
 * Each scroll then shifts and fades the top content according to the vertical offset. Only drawing
 * moves: the top row keeps its layout height throughout.
 */
using System;
using Xamarin.Forms;

namespace SOLTALIX.App.Core.Ui.Controls
{
    /// <summary>
    /// TopContent above MainContent. While ScrollView (the scrolling part of the main content) is
    /// scrolled down, the top content moves up at half the speed and fades out.
    /// TopContentVisible hides the top content.
    /// </summary>
    [ContentProperty(nameof(MainContent))]
    public class ParallaxView : ContentView
    {
        /// <summary>
        /// The top content moves by this fraction of the scroll distance.
        /// </summary>
        private const double ParallaxFactor = 0.5;

        public static readonly BindableProperty ScrollViewProperty =
            BindableProperty.Create(nameof(ScrollView), typeof(ScrollView), typeof(ParallaxView), propertyChanged: OnScrollViewChanged);

        public static readonly BindableProperty TopContentProperty =
            BindableProperty.Create(nameof(TopContent), typeof(View), typeof(ParallaxView),
                propertyChanged: (bindable, oldValue, newValue) => ((ParallaxView)bindable)._topContentView.Content = (View)newValue);

        public static readonly BindableProperty MainContentProperty =
            BindableProperty.Create(nameof(MainContent), typeof(View), typeof(ParallaxView),
                propertyChanged: (bindable, oldValue, newValue) => ((ParallaxView)bindable)._mainContentView.Content = (View)newValue);

        public static readonly BindableProperty TopContentVisibleProperty =
            BindableProperty.Create(nameof(TopContentVisible), typeof(bool), typeof(ParallaxView), true,
                propertyChanged: (bindable, oldValue, newValue) => ((ParallaxView)bindable)._topContentView.IsVisible = (bool)newValue);

        private readonly ContentView _topContentView;
        private readonly ContentView _mainContentView;

        public ParallaxView()
        {
            _topContentView = new ContentView();
            _mainContentView = new ContentView();

            var grid = new Grid
            {
                RowSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star }
                }
            };
            // Main content is added before the top content, so the top content draws above it.
            grid.Children.Add(_mainContentView, 0, 1);
            grid.Children.Add(_topContentView, 0, 0);
            // Clips the top content where its translation carries it above the control's top edge.
            IsClippedToBounds = true;
            Content = grid;
        }

        public ScrollView ScrollView
        {
            get => (ScrollView)GetValue(ScrollViewProperty);
            set => SetValue(ScrollViewProperty, value);
        }

        public View TopContent
        {
            get => (View)GetValue(TopContentProperty);
            set => SetValue(TopContentProperty, value);
        }

        public View MainContent
        {
            get => (View)GetValue(MainContentProperty);
            set => SetValue(MainContentProperty, value);
        }

        public bool TopContentVisible
        {
            get => (bool)GetValue(TopContentVisibleProperty);
            set => SetValue(TopContentVisibleProperty, value);
        }

        private static void OnScrollViewChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var parallaxView = (ParallaxView)bindable;
            // Unsubscribing the old scroll view stops it from moving this view after it has been
            // replaced.
            if (oldValue is ScrollView oldScrollView)
                oldScrollView.Scrolled -= parallaxView.OnScrolled;
            if (newValue is ScrollView newScrollView)
                newScrollView.Scrolled += parallaxView.OnScrolled;
        }

        private void OnScrolled(object sender, ScrolledEventArgs e)
        {
            var height = _topContentView.Height;
            // Before layout the height is not positive; returning then avoids a division by zero
            // below.
            if (height <= 0)
                return;

            // Clamped to the range 0 to height, so a negative ScrollY and scrolling past the top
            // content's height change nothing more. For example, with height 200 and ScrollY 80,
            // the offset is 80, TranslationY is -40 and Opacity is 0.6. With ScrollY 500, the
            // offset is 200, TranslationY is -100 and Opacity is 0.
            var offset = Math.Min(Math.Max(e.ScrollY, 0), height);
            _topContentView.TranslationY = -offset * ParallaxFactor;
            _topContentView.Opacity = 1 - offset / height;
        }
    }
}
