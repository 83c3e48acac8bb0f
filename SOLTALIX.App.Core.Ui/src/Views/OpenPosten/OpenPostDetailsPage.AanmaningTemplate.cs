/*
 * Builds in code a small view for one reminder entry: a vertical stack holding a horizontal header
 * row (date and "per" text) above a description label. All labels bind by property path, so values
 * appear only once the returned view gets a binding context with those properties. Converter and
 * style resources are looked up on the page first, then on the application.
 */
using Xamarin.Forms;
using SOLTALIX.App.Core.Models.OpenPosten;
using SOLTALIX.App.Core.ViewModels.OpenPosten;
using SOLTALIX.App.Core.Ui.Views.BaseTypes;

namespace SOLTALIX.App.Core.Ui.Views.OpenPosten
{
    public partial class OpenPostDetailsPage : BaseContentPage<OpenPostDetailsViewModel>
    {
        /// <summary>
        /// A new, separate view tree is created on every call, so each caller gets its own labels
        /// and bindings.
        /// </summary>
        private View CreateAanmaningView()
        {
            var aanmaningLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Spacing = 4d
            };

            var kopLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 4d
            };

            var datumLabel = new Label();
            // The date goes through the "DateTimeConverter" resource with parameter "True"; the
            // cast fails if that key holds something other than an IValueConverter.
            datumLabel.SetBinding(Label.TextProperty, new Binding(
                nameof(OpenPostAanmaning.Datum),
                converter: (IValueConverter)FindResource("DateTimeConverter"),
                converterParameter: "True"));
            datumLabel.Style = (Style)FindResource("LightLabelStyle");
            kopLayout.Children.Add(datumLabel);

            var perLabel = new Label();
            perLabel.SetBinding(Label.TextProperty, nameof(OpenPostAanmaning.FormattedPerString));
            perLabel.Style = (Style)FindResource("LightLabelStyle");
            kopLayout.Children.Add(perLabel);

            aanmaningLayout.Children.Add(kopLayout);

            var omschrijvingLabel = new Label();
            omschrijvingLabel.SetBinding(Label.TextProperty, nameof(OpenPostAanmaning.Omschrijving));
            aanmaningLayout.Children.Add(omschrijvingLabel);

            return aanmaningLayout;
        }

        private object FindResource(string key)
        {
            // A key defined on the page overrides the same key in the application resources.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }
    }
}
