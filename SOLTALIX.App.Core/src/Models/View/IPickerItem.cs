/*
 * Row in a selection list: a string id and display text, up to three extra info values, a
 * selection state and an active flag.
 */
using Newtonsoft.Json;

namespace SOLTALIX.App.Core.Models.View
{
    public interface IPickerItem
    {
        string Id { get; }
        string DisplayName { get; set; }
        string ExtraInfoValue1 { get; }
        string ExtraInfoValue2 { get; }
        string ExtraInfoValue3 { get; }
        bool IsSelected { get; set; }
        bool IsActive { get; }
    }
}
