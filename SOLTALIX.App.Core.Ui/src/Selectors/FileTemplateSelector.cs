/*
 * Chooses the list template for a browsed item by its runtime type, using the three templates
 * assigned through the properties.
 */
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Models.V1;
using SOLTALIX.App.Core.Observables.Details;
using Xamarin.Forms;

namespace SOLTALIX.App.Core.Ui.Selectors
{
    public class FileTemplateSelector : DataTemplateSelector
    {
        public DataTemplate ScanTemplate { get; set; }
        public DataTemplate FileTemplate { get; set; }
        public DataTemplate FolderTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // Types are tested in the order File, Directory, V1File; anything else, null included,
            // falls back to FileTemplate.
            return item is File
                                    ? FileTemplate
                                    : item is Directory
                                        ? FolderTemplate
                                        : item is V1File ? ScanTemplate : FileTemplate;
        }
    }
}
