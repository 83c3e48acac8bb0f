// Stands in for Syncfusion.XForms.TextInputLayout.SfTextInputLayout, LabelStyle and
// ContainerType (Syncfusion, paid licence).
using Xamarin.Forms;

namespace Syncfusion.XForms.TextInputLayout
{
    public enum ContainerType
    {
        Filled,
        Outlined,
        None
    }

    /// <summary>The font of the hint or assistive labels.</summary>
    public class LabelStyle
    {
        public string FontFamily { get; set; }

        public double FontSize { get; set; }
    }

    /// <summary>
    /// An input view with its hint above it and, while HasError is set, the error text below it;
    /// a trailing view and, for a password entry, a visibility toggle sit beside the input.
    /// </summary>
    [ContentProperty(nameof(InputView))]
    public class SfTextInputLayout : ContentView
    {
        public static readonly BindableProperty InputViewProperty = BindableProperty.Create(
            nameof(InputView), typeof(View), typeof(SfTextInputLayout), propertyChanged: OnInputRowChanged);

        public static readonly BindableProperty TrailingViewProperty = BindableProperty.Create(
            nameof(TrailingView), typeof(View), typeof(SfTextInputLayout), propertyChanged: OnInputRowChanged);

        public static readonly BindableProperty EnablePasswordVisibilityToggleProperty = BindableProperty.Create(
            nameof(EnablePasswordVisibilityToggle), typeof(bool), typeof(SfTextInputLayout), false, propertyChanged: OnInputRowChanged);

        public static readonly BindableProperty HintProperty = BindableProperty.Create(
            nameof(Hint), typeof(string), typeof(SfTextInputLayout));

        public static readonly BindableProperty HasErrorProperty = BindableProperty.Create(
            nameof(HasError), typeof(bool), typeof(SfTextInputLayout), false);

        public static readonly BindableProperty ErrorTextProperty = BindableProperty.Create(
            nameof(ErrorText), typeof(string), typeof(SfTextInputLayout));

        /// <summary>
        /// ContainerType, FocusedColor, UnfocusedColor and ReserveSpaceForAssistiveLabels are only
        /// stored in this stub and change nothing on screen. In Syncfusion they set the container's
        /// fill or outline, the focus colors and the space kept for the error text.
        /// </summary>
        public static readonly BindableProperty ContainerTypeProperty = BindableProperty.Create(
            nameof(ContainerType), typeof(ContainerType), typeof(SfTextInputLayout), ContainerType.Filled);

        public static readonly BindableProperty ErrorColorProperty = BindableProperty.Create(
            nameof(ErrorColor), typeof(Color), typeof(SfTextInputLayout), Color.Red);

        public static readonly BindableProperty FocusedColorProperty = BindableProperty.Create(
            nameof(FocusedColor), typeof(Color), typeof(SfTextInputLayout), Color.Default);

        public static readonly BindableProperty UnfocusedColorProperty = BindableProperty.Create(
            nameof(UnfocusedColor), typeof(Color), typeof(SfTextInputLayout), Color.Default);

        public static readonly BindableProperty ErrorLabelStyleProperty = BindableProperty.Create(
            nameof(ErrorLabelStyle), typeof(LabelStyle), typeof(SfTextInputLayout), propertyChanged: OnErrorLabelStyleChanged);

        public static readonly BindableProperty ReserveSpaceForAssistiveLabelsProperty = BindableProperty.Create(
            nameof(ReserveSpaceForAssistiveLabels), typeof(bool), typeof(SfTextInputLayout), true);

        private readonly StackLayout _inputRow = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 0 };
        private readonly Label _errorLabel = new Label();

        public SfTextInputLayout()
        {
            var hintLabel = new Label();
            // The hint is always a fixed label above the input in this stub. Syncfusion instead
            // shows it inside an empty input and floats it up on focus.
            hintLabel.SetBinding(Label.TextProperty, new Binding(nameof(Hint), source: this));
            _errorLabel.SetBinding(Label.TextProperty, new Binding(nameof(ErrorText), source: this));
            _errorLabel.SetBinding(IsVisibleProperty, new Binding(nameof(HasError), source: this));
            _errorLabel.SetBinding(Label.TextColorProperty, new Binding(nameof(ErrorColor), source: this));
            Content = new StackLayout { Spacing = 0, Children = { hintLabel, _inputRow, _errorLabel } };
        }

        public View InputView
        {
            get => (View)GetValue(InputViewProperty);
            set => SetValue(InputViewProperty, value);
        }

        public View TrailingView
        {
            get => (View)GetValue(TrailingViewProperty);
            set => SetValue(TrailingViewProperty, value);
        }

        public bool EnablePasswordVisibilityToggle
        {
            get => (bool)GetValue(EnablePasswordVisibilityToggleProperty);
            set => SetValue(EnablePasswordVisibilityToggleProperty, value);
        }

        public string Hint
        {
            get => (string)GetValue(HintProperty);
            set => SetValue(HintProperty, value);
        }

        public bool HasError
        {
            get => (bool)GetValue(HasErrorProperty);
            set => SetValue(HasErrorProperty, value);
        }

        public string ErrorText
        {
            get => (string)GetValue(ErrorTextProperty);
            set => SetValue(ErrorTextProperty, value);
        }

        public ContainerType ContainerType
        {
            get => (ContainerType)GetValue(ContainerTypeProperty);
            set => SetValue(ContainerTypeProperty, value);
        }

        public Color ErrorColor
        {
            get => (Color)GetValue(ErrorColorProperty);
            set => SetValue(ErrorColorProperty, value);
        }

        public Color FocusedColor
        {
            get => (Color)GetValue(FocusedColorProperty);
            set => SetValue(FocusedColorProperty, value);
        }

        public Color UnfocusedColor
        {
            get => (Color)GetValue(UnfocusedColorProperty);
            set => SetValue(UnfocusedColorProperty, value);
        }

        public LabelStyle ErrorLabelStyle
        {
            get => (LabelStyle)GetValue(ErrorLabelStyleProperty);
            set => SetValue(ErrorLabelStyleProperty, value);
        }

        public bool ReserveSpaceForAssistiveLabels
        {
            get => (bool)GetValue(ReserveSpaceForAssistiveLabelsProperty);
            set => SetValue(ReserveSpaceForAssistiveLabelsProperty, value);
        }

        private static void OnInputRowChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var layout = (SfTextInputLayout)bindable;
            var row = layout._inputRow.Children;
            row.Clear();
            if (layout.InputView is View input)
            {
                input.HorizontalOptions = LayoutOptions.FillAndExpand;
                row.Add(input);
            }
            if (layout.TrailingView is View trailing)
            {
                row.Add(trailing);
            }
            if (layout.EnablePasswordVisibilityToggle && layout.InputView is Entry entry)
            {
                // Shows or hides the typed password.
                var toggle = new Label { Text = "\U0001F441", VerticalOptions = LayoutOptions.Center };
                var tap = new TapGestureRecognizer();
                tap.Tapped += (sender, e) => entry.IsPassword = !entry.IsPassword;
                toggle.GestureRecognizers.Add(tap);
                row.Add(toggle);
            }
        }

        private static void OnErrorLabelStyleChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var label = ((SfTextInputLayout)bindable)._errorLabel;
            if (newValue is LabelStyle style)
            {
                label.FontFamily = style.FontFamily;
                if (style.FontSize > 0)
                {
                    label.FontSize = style.FontSize;
                }
            }
        }
    }
}
