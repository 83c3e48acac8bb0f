/*
 * Builds the PIN entry page's visual tree in code instead of markup. InitializeComponent registers
 * two page-level styles, then stacks an upper content grid above a bottom area made of a separator
 * line and a numeric keypad. Nearly every element's text, visibility and commands are bound to
 * properties of the page's view model, so this code keeps no PIN state of its own: keypad taps
 * only send digits or commands back to the view model. Every resource goes through FromResources,
 * which checks the page dictionary before the application's, so the page styles must be registered
 * before any builder looks them up.
 */
using System;
using System.ComponentModel;
using SOLTALIX.App.Core.Ui.Controls;
using SOLTALIX.App.Core.Ui.Effects;
using SOLTALIX.App.Core.ViewModels.Auth;
using MvvmCross.Forms.Presenters.Attributes;
using Xamarin.Forms;

namespace SOLTALIX.App.Core.Ui.Views.Auth
{
    [DesignTimeVisible(false)]
    [MvxContentPagePresentation(WrapInNavigationPage = false, NoHistory = true)]
    public partial class PincodePage : BaseTypes.BaseContentPage<PincodeViewModel>
    {
        /// <summary>
        /// Order matters here: the resource dictionary is replaced and filled first because
        /// CreatePinButtonsGrid and CreateNumberButton look up "NumpadButton" through
        /// FromResources. If those builders ran before this, they would get null and the keypad
        /// buttons would be unstyled. The two builders assign their results to the page's
        /// PinContentLayout and PinButtonsGrid members before those are put into the root layout.
        /// </summary>
        private void InitializeComponent()
        {
            Resources = new ResourceDictionary();
            Resources.Add("NumpadButton", CreateNumpadButtonStyle());
            Resources.Add("ForgetButton", CreateForgetButtonStyle());

            AutomationId = "PincodeScherm";
            SetBinding(TitleProperty, nameof(PincodeViewModel.Title));

            PinContentLayout = CreatePinContentLayout();
            PinButtonsGrid = CreatePinButtonsGrid();

            var bottomLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0
            };

            var separator = new BoxView
            {
                HeightRequest = 2,
                WidthRequest = Device.Idiom == TargetIdiom.Tablet ? 360 : -1,
                BackgroundColor = FromResources<Color>("EbBackgroundColor"),
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            bottomLayout.Children.Add(separator);
            bottomLayout.Children.Add(PinButtonsGrid);

            var rootLayout = new StackLayout();
            rootLayout.Children.Add(PinContentLayout);
            rootLayout.Children.Add(bottomLayout);

            Content = rootLayout;
        }

        /// <summary>
        /// Keypad button style: white background, Primary-coloured text, square corners and a large
        /// font. CreateNumberButton and the biometric and backspace buttons all use it.
        /// </summary>
        private Style CreateNumpadButtonStyle()
        {
            var style = new Style(typeof(Button));
            style.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.White });
            style.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = FromResources<Color>("Primary") });
            style.Setters.Add(new Setter { Property = Button.BorderRadiusProperty, Value = 0 });
            // The d suffix boxes a double, which matches FontSize's type. A boxed int would not
            // match the property's type.
            style.Setters.Add(new Setter { Property = Button.FontSizeProperty, Value = 30d });
            return style;
        }

        /// <summary>
        /// Stored under "ForgetButton". If the application has no "ButtonLabelStyle", FromResources
        /// returns null and the style has no base.
        /// </summary>
        private Style CreateForgetButtonStyle()
        {
            var style = new Style(typeof(LabelButton))
            {
                BasedOn = FromResources<Style>("ButtonLabelStyle")
            };
            style.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = 14d });
            style.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center });
            return style;
        }

        /// <summary>
        /// Two star rows split the available height into equal halves. The environment label, the
        /// options icon and the header share row 0 and are kept apart by their vertical options
        /// (Start versus End). The PIN indicator and explanation sit in row 1. CreateHeaderLayout
        /// and CreatePincodeLayout set the rows for their own layouts.
        /// </summary>
        private Grid CreatePinContentLayout()
        {
            var grid = new Grid
            {
                StyleId = "PinContentLayout",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var environmentLabel = new Label
            {
                Margin = new Thickness(0, 30, 0, 0),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start,
                TextColor = Color.Red
            };
            environmentLabel.SetBinding(IsVisibleProperty, nameof(PincodeViewModel.ShowEnvironment));
            // The format puts a fixed prefix before the value: an Environment of "Test" is shown
            // as "Omgeving: Test". The label is hidden unless ShowEnvironment is true.
            environmentLabel.SetBinding(Label.TextProperty, nameof(PincodeViewModel.Environment), stringFormat: "Omgeving: {0}");
            Grid.SetRow(environmentLabel, 0);
            grid.Children.Add(environmentLabel);

            var optionsIcon = new Icon { Margin = new Thickness(20) };
            // The glyph goes through the bindable GlyphProperty. The 20-unit margin enlarges the
            // tappable area around the icon.
            optionsIcon.SetValue(Icon.GlyphProperty, "\uE5D4");
            var optionsView = new ContentView
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.End,
                Content = optionsIcon
            };
            // The options icon appears only in validation mode. The tap recognizer on its wrapping
            // ContentView calls OptionsCommand.
            optionsView.SetBinding(IsVisibleProperty, nameof(PincodeViewModel.IsInValidationMode));
            var optionsTap = new TapGestureRecognizer();
            optionsTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(PincodeViewModel.OptionsCommand));
            optionsView.GestureRecognizers.Add(optionsTap);
            Grid.SetRow(optionsView, 0);
            grid.Children.Add(optionsView);

            // Both child layouts already carry their Grid.Row attached values, so adding them here
            // is enough to place them.
            grid.Children.Add(CreateHeaderLayout());
            grid.Children.Add(CreatePincodeLayout());

            return grid;
        }

        private StackLayout CreateHeaderLayout()
        {
            // Anchored to the bottom of row 0, so its content sits just above the PIN indicator in
            // row 1.
            var headerLayout = new StackLayout
            {
                Spacing = 0,
                VerticalOptions = LayoutOptions.End
            };
            // Grid.Row is an attached property stored on the element, so setting it before the
            // element joins the grid is fine.
            Grid.SetRow(headerLayout, 0);

            var logoLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(0, 0, 0, 16),
                HorizontalOptions = LayoutOptions.Center
            };
            // The logo row and the user name show only in validation mode. The welcome and
            // introduction labels follow ShowIntro, so the two groups can appear independently.
            logoLayout.SetBinding(IsVisibleProperty, nameof(PincodeViewModel.IsInValidationMode));
            logoLayout.Children.Add(new Image
            {
                Source = "Launchlogo",
                WidthRequest = 70
            });
            logoLayout.Children.Add(new Label
            {
                VerticalOptions = LayoutOptions.Center,
                FontSize = 30,
                Text = "| Ledgerbook.example"
            });
            headerLayout.Children.Add(logoLayout);

            var userNameLabel = new Label
            {
                Style = FromResources<Style>("HeaderLabelStyle"),
                FontSize = 16,
                Margin = new Thickness(0, 16, 0, 0),
                HorizontalOptions = LayoutOptions.Center,
                LineBreakMode = LineBreakMode.TailTruncation,
                MaxLines = 2,
                HorizontalTextAlignment = TextAlignment.Center
            };
            userNameLabel.SetBinding(IsVisibleProperty, nameof(PincodeViewModel.IsInValidationMode));
            userNameLabel.SetBinding(Label.TextProperty, nameof(PincodeViewModel.UserName));
            headerLayout.Children.Add(userNameLabel);

            var welcomeLabel = new Label
            {
                Style = FromResources<Style>("HeaderLabelStyle"),
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 16, 0, 0),
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = 30
            };
            // The Language converter gets TextSource as its value and "Welcome" as its parameter.
            // The label's text therefore comes from whatever text that converter returns for that
            // key.
            welcomeLabel.SetBinding(Label.TextProperty, new Binding(nameof(PincodeViewModel.TextSource),
                converter: FromResources<IValueConverter>("Language"), converterParameter: "Welcome"));
            welcomeLabel.SetBinding(IsVisibleProperty, nameof(PincodeViewModel.ShowIntro));
            headerLayout.Children.Add(welcomeLabel);

            var introductionLabel = new Label
            {
                Style = FromResources<Style>("LightLabelStyle"),
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                LineBreakMode = LineBreakMode.WordWrap,
                Margin = new Thickness(16, 0, 16, 0),
                FontSize = 16,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            // Same converter pattern, with the "IntroductionCreate" key.
            introductionLabel.SetBinding(Label.TextProperty, new Binding(nameof(PincodeViewModel.TextSource),
                converter: FromResources<IValueConverter>("Language"), converterParameter: "IntroductionCreate"));
            introductionLabel.SetBinding(IsVisibleProperty, nameof(PincodeViewModel.ShowIntro));
            headerLayout.Children.Add(introductionLabel);

            return headerLayout;
        }

        private StackLayout CreatePincodeLayout()
        {
            var pincodeLayout = new StackLayout
            {
                Spacing = 0,
                Margin = new Thickness(0, 16, 0, 0),
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            // Placed at the top of the lower half, so the PIN indicator sits right under the
            // header's bottom edge.
            Grid.SetRow(pincodeLayout, 1);

            var pincodeView = new PincodeView { HorizontalOptions = LayoutOptions.CenterAndExpand };
            // The indicator shows whatever EnteredPincode holds. Digit and backspace commands
            // change that value in the view model, not in this view.
            pincodeView.SetBinding(PincodeView.PincodeProperty, nameof(PincodeViewModel.EnteredPincode));
            pincodeLayout.Children.Add(pincodeView);

            var explanationLabel = new Label
            {
                FontSize = 16,
                Margin = new Thickness(0, 8, 0, 0),
                HorizontalOptions = LayoutOptions.Center,
                LineBreakMode = LineBreakMode.WordWrap,
                MaxLines = 3,
                HorizontalTextAlignment = TextAlignment.Center
            };
            explanationLabel.SetBinding(Label.TextProperty, nameof(PincodeViewModel.Explanation));
            // When ShowIntro is false, this trigger swaps in LightLabelStyle. When it is true, the
            // label keeps no style and uses only the values set above. Values set directly on the
            // label, such as FontSize 16, take precedence over the style either way.
            var explanationTrigger = new DataTrigger(typeof(Label))
            {
                Binding = new Binding(nameof(PincodeViewModel.ShowIntro)),
                Value = false
            };
            explanationTrigger.Setters.Add(new Setter { Property = VisualElement.StyleProperty, Value = FromResources<Style>("LightLabelStyle") });
            explanationLabel.Triggers.Add(explanationTrigger);
            pincodeLayout.Children.Add(explanationLabel);

            return pincodeLayout;
        }

        /// <summary>
        /// A 4-by-3 keypad with fixed 60-unit rows and three equal columns. The 1-unit spacing lets
        /// the grid's background colour show through as divider lines, so the total height is 4 ×
        /// 60 + 3 × 1 = 243. On tablets the width is fixed at 360 and centred, the same as the
        /// separator; elsewhere -1 means no width request and the grid fills.
        /// </summary>
        private Grid CreatePinButtonsGrid()
        {
            var grid = new Grid
            {
                StyleId = "PinButtonsGrid",
                BackgroundColor = FromResources<Color>("EbBackgroundColor"),
                WidthRequest = Device.Idiom == TargetIdiom.Tablet ? 360 : -1,
                HorizontalOptions = Device.Idiom == TargetIdiom.Tablet ? LayoutOptions.Center : LayoutOptions.Fill,
                RowSpacing = 1,
                ColumnSpacing = 1
            };
            for (var row = 0; row < 4; row++)
            {
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(60) });
            }
            for (var column = 0; column < 3; column++)
            {
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            }

            // The digits are laid out row by row: "1" is at (0,0), "5" is in the centre at (1,1)
            // and "9" is at (2,2). The bottom row holds biometric, "0" and backspace.
            grid.Children.Add(CreateNumberButton("1", 0, 0, "NummerEenKnop"));
            grid.Children.Add(CreateNumberButton("2", 0, 1, "NummerTweeKnop"));
            grid.Children.Add(CreateNumberButton("3", 0, 2, "NummerDrieKnop"));
            grid.Children.Add(CreateNumberButton("4", 1, 0, "NummerVierKnop"));
            grid.Children.Add(CreateNumberButton("5", 1, 1, "NummerVijfKnop"));
            grid.Children.Add(CreateNumberButton("6", 1, 2, "NummerZesKnop"));
            grid.Children.Add(CreateNumberButton("7", 2, 0, "NummerZevenKnop"));
            grid.Children.Add(CreateNumberButton("8", 2, 1, "NummerAchtKnop"));
            grid.Children.Add(CreateNumberButton("9", 2, 2, "NummerNegenKnop"));

            // The bottom-left cell is an icon with a transparent button on top. The icon hides
            // when BiometricLoginEnabled is false. The button's enabled state follows a different
            // property, BiometricLoginAvailable.
            var biometricImage = new Image();
            biometricImage.SetBinding(Image.SourceProperty, nameof(PincodeViewModel.BiometricIconSource));
            var biometricTrigger = new DataTrigger(typeof(Image))
            {
                Binding = new Binding(nameof(PincodeViewModel.BiometricLoginEnabled)),
                Value = false
            };
            biometricTrigger.Setters.Add(new Setter { Property = IsVisibleProperty, Value = false });
            biometricImage.Triggers.Add(biometricTrigger);
            // The icon cell is added before the button, so the button is drawn on top and receives
            // the taps.
            grid.Children.Add(CreateIconCell(biometricImage, 0));

            var biometricButton = new Button
            {
                Style = FromResources<Style>("NumpadButton"),
                AutomationId = "BiometrieKnop",
                BackgroundColor = Color.Transparent,
                Visual = VisualMarker.Default
            };
            biometricButton.SetBinding(IsEnabledProperty, nameof(PincodeViewModel.BiometricLoginAvailable));
            biometricButton.SetBinding(Button.CommandProperty, nameof(PincodeViewModel.BiometricButtonCommand));
            Grid.SetRow(biometricButton, 3);
            Grid.SetColumn(biometricButton, 0);
            grid.Children.Add(biometricButton);

            grid.Children.Add(CreateNumberButton("0", 3, 1, "NummerNulKnop"));

            // The backspace key uses the same layering in column 2: an icon cell first, then a
            // transparent button that sends BackspaceCommand.
            var backspaceImage = new Image { Source = "backspace_icon" };
            grid.Children.Add(CreateIconCell(backspaceImage, 2));

            var backspaceButton = new Button
            {
                Style = FromResources<Style>("NumpadButton"),
                BackgroundColor = Color.Transparent,
                Visual = VisualMarker.Default,
                AutomationId = "WissenKnop"
            };
            backspaceButton.SetBinding(Button.CommandProperty, nameof(PincodeViewModel.BackspaceCommand));
            Grid.SetRow(backspaceButton, 3);
            Grid.SetColumn(backspaceButton, 2);
            grid.Children.Add(backspaceButton);

            return grid;
        }

        /// <summary>
        /// Text and CommandParameter are both the digit string, so NumberButtonCommand receives for
        /// example "7" when the "7" button is tapped. Each digit gets its own automationId.
        /// </summary>
        private Button CreateNumberButton(string number, int row, int column, string automationId)
        {
            var button = new Button
            {
                Style = FromResources<Style>("NumpadButton"),
                Text = number,
                CommandParameter = number,
                AutomationId = automationId
            };
            button.SetBinding(Button.CommandProperty, nameof(PincodeViewModel.NumberButtonCommand));
            Grid.SetRow(button, row);
            Grid.SetColumn(button, column);
            return button;
        }

        /// <summary>
        /// Changes the image it is passed (visual, margin and a Primary tint effect) and wraps it
        /// in a white grid. The row is always 3, the keypad's bottom row, and only the column
        /// varies.
        /// </summary>
        private Grid CreateIconCell(Image image, int column)
        {
            image.Visual = VisualMarker.Default;
            image.Margin = new Thickness(16);
            image.Effects.Add(new ImageTintEffect { TintColor = FromResources<Color>("Primary") });

            // If no "White" resource exists, FromResources returns the default Color value and the
            // cell gets that background instead.
            var cell = new Grid { BackgroundColor = FromResources<Color>("White") };
            cell.Children.Add(image);
            Grid.SetRow(cell, 3);
            Grid.SetColumn(cell, column);
            return cell;
        }

        /// <summary>
        /// Looks in the page's own dictionary first, then in the application's dictionary when
        /// Application.Current exists. The page styles registered in InitializeComponent are
        /// therefore found here. When neither has the key, it returns default(T): null for styles
        /// and converters, and the default struct value for Color.
        /// </summary>
        private T FromResources<T>(string key)
        {
            if (Resources.TryGetValue(key, out var value)
                || (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value)))
            {
                // A hard cast: a resource stored under the key with a different type throws
                // InvalidCastException instead of returning the default.
                return (T)value;
            }
            return default(T);
        }
    }
}
