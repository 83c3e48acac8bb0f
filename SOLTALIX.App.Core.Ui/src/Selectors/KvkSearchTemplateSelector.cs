/*
 * Chooses the company search result template, and manually entered companies get ManualTemplate.
 */
using SOLTALIX.App.Core.ViewModels.Relaties;
using SOLTALIX.App.Dto;
using Xamarin.Forms;

namespace SOLTALIX.App.Core.Ui.Selectors
{
    public class KvkSearchTemplateSelector : DataTemplateSelector
    {
        public DataTemplate ManualTemplate { get; set; }
        public DataTemplate DefaultTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // Every other item, whether or not it is a KvkCompanyDto and including null, gets
            // DefaultTemplate.
            return item is KvkSearchViewModel.ManualCompanyDto ? ManualTemplate : item is KvkCompanyDto ? DefaultTemplate : DefaultTemplate;

        }
    }
}
