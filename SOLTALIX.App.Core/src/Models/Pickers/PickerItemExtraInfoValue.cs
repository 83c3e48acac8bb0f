/*
 * One extra value for a picker entry, identified by its Index and the name of its source property.
 */
namespace SOLTALIX.App.Core.Models.Pickers
{
    public class PickerItemExtraInfoValue
    {
        public int Index { get; set; }
        public string PropertyName { get; set; }
        public string Value { get; set; }
    }
}
