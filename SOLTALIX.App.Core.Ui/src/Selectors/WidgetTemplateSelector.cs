/*
 * Picks a widget template by key from the hosting container's resources.
 */
using Xamarin.Forms;
using SOLTALIX.App.Core.Observables.Widgets;
using SOLTALIX.App.Core.Ui.Extensions;

namespace SOLTALIX.App.Core.Ui.Selectors
{
    public class WidgetTemplateSelector : DataTemplateSelector
    {
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // Resources are read only when the container is a StackLayout; otherwise resources is
            // null.
            var resources = (container as StackLayout)?.Resources;
            // BedrijfsnaamWidget uses its type name as the key; an unmatched item returns null
            // without any lookup.
            return item is BedrijfsnaamWidget ? resources.GetTemplate(nameof(BedrijfsnaamWidget)) :
                    item is SaldoOverviewWidget ? resources.GetTemplate("SaldoWidget") :
                    item is WinstVerliesWidget ? resources.GetTemplate("WinstVerliesWidget") :
                    item is TijdregistratieWidget ? resources.GetTemplate("TijdregistratieWidget") :
                    null;
        }
    }
}
