/*
 * Chooses a detail row template: a DetailItem whose Value holds a bool gets BooleanTemplate, and
 * any other item or value gets TextTemplate.
 */
using SOLTALIX.App.Core.Observables.Details;
using Xamarin.Forms;
namespace SOLTALIX.App.Core.Ui.Selectors
{
    public class DetailsTemplateSelector : DataTemplateSelector
    {
        public DataTemplate TextTemplate { get; set; }
        public DataTemplate BooleanTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            var detailsItem = item as DetailItem;
            if (detailsItem != null)
            {
                // A null Value fails the bool check, so it renders with the text template.
                if (detailsItem.Value is bool) return BooleanTemplate;

                return TextTemplate;
            }
            return TextTemplate;
        }
    }
}
