/*
 * Toggles a picker item's selection when its check box row is tapped, by flipping IsSelected on
 * the tapped view's binding context.
 */
using SOLTALIX.App.Core.Models.View;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SOLTALIX.App.Core.Ui.Templates
{
    public partial class ListViewTemplates : ResourceDictionary
    {
        private void OnPickerItemCheckBoxTapped(object sender, EventArgs e)
        {
            // Taps from non-bindable senders, or whose context isn't an IPickerItem, are ignored.
            if (sender is BindableObject bindableObject
                && bindableObject.BindingContext is IPickerItem item
                )
            {
                // Set a new state for CheckBox.
                item.IsSelected = !item.IsSelected;
            }
        }
    }
}
