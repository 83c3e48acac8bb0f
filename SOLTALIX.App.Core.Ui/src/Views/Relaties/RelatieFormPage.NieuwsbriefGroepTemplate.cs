/*
 * Builds the row template for newsletter group items in the relation form. Each row is a
 * horizontal stack of a check box and a label bound to a picker item, and a tap anywhere on the
 * row sends that item to the view model's tapped command. The check box ignores input itself, so
 * selection changes go through the command and show back through the IsSelected binding. Colors
 * come from resources looked up on the page first, then on the application.
 */
using System.ComponentModel;
using SOLTALIX.App.Core.Models.Pickers;
using SOLTALIX.App.Core.Ui.Presenters.Attributes;
using SOLTALIX.App.Core.Ui.Views.BaseTypes;
using SOLTALIX.App.Core.ViewModels.Relaties;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SOLTALIX.App.Core.Ui.Views.Relaties
{
    /// <summary>
    /// This class implements [RelatieFormPage] logic.
    /// </summary>
    /// <seealso cref="SOLTALIX.App.Core.Ui.Views.BaseTypes.BaseModalPage{SOLTALIX.App.Core.ViewModels.Relaties.RelatieFormViewModel}" />
    public partial class RelatieFormPage : BaseModalPage<RelatieFormViewModel>
    {
        /// <summary>
        /// Creates the item template for a selectable newsletter group.
        /// </summary>
        /// <returns>The data template.</returns>
        private DataTemplate CreateNieuwsbriefGroepTemplate()
        {
            // The factory runs once per row, so each row gets its own controls, gesture and
            // trigger.
            return new DataTemplate(() =>
            {
                var tapGestureRecognizer = new TapGestureRecognizer();
                // The source is the page rather than the row's binding context, so the path
                // resolves ViewModel on the page, not on the item.
                tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("ViewModel.NieuwsbriefGroepTappedCommand", source: this));
                // The "." path passes the row's own bound item as the command parameter.
                tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));

                // InputTransparent lets taps on the check box reach the row's gesture recognizer
                // instead of toggling the box directly.
                var checkBox = new CheckBox
                {
                    InputTransparent = true,
                    VerticalOptions = LayoutOptions.Center,
                    Visual = VisualMarker.Material,
                    Color = (Color)GetStaticResource("Primary")
                };
                checkBox.SetBinding(CheckBox.IsCheckedProperty, nameof(PickerItem.IsSelected), BindingMode.TwoWay);

                // While IsSelected is true, this trigger replaces the Primary color with the
                // EbGreen resource.
                var selectedTrigger = new DataTrigger(typeof(CheckBox))
                {
                    Binding = new Binding(nameof(PickerItem.IsSelected)),
                    Value = "True"
                };
                selectedTrigger.Setters.Add(new Setter
                {
                    Property = CheckBox.ColorProperty,
                    Value = GetStaticResource("EbGreen")
                });
                checkBox.Triggers.Add(selectedTrigger);

                var label = new Label
                {
                    VerticalOptions = LayoutOptions.Center
                };
                label.SetBinding(Label.TextProperty, nameof(PickerItem.DisplayName));

                // With Start alignment the row is only as wide as its content, so the tap area
                // covers just the check box and label.
                var layout = new StackLayout
                {
                    HeightRequest = 44d,
                    HorizontalOptions = LayoutOptions.Start,
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 0d
                };
                layout.GestureRecognizers.Add(tapGestureRecognizer);
                layout.Children.Add(checkBox);
                layout.Children.Add(label);

                return layout;
            });
        }

        /// <summary>
        /// Looks up a resource on the page first and then on the application.
        /// </summary>
        /// <param name="key">The resource key.</param>
        /// <returns>The resource value.</returns>
        private object GetStaticResource(string key)
        {
            // Page resources win over application resources, and a null page dictionary is
            // skipped.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }

            return Application.Current.Resources[key];
        }
    }
}
