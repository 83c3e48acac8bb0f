/*
 * A button whose text shows in capitals while AllCaps is true; it switches TextTransform whenever
 * AllCaps changes.
 */
using Xamarin.Forms;

namespace SOLTALIX.App.Core.Ui.Controls
{
    /// <summary>
    /// A small text button; AllCaps (the default) shows its text in capitals.
    /// </summary>
    public class DiscreteButton : Button
    {
        public static readonly BindableProperty AllCapsProperty =
            BindableProperty.Create(nameof(AllCaps), typeof(bool), typeof(DiscreteButton), true,
                propertyChanged: (bindable, oldValue, newValue) => ((DiscreteButton)bindable).UpdateTextTransform());

        public DiscreteButton()
        {
            // The property-changed callback only fires on a change, so the constructor applies the
            // default true here and the text is upper case from the start.
            UpdateTextTransform();
        }

        public bool AllCaps
        {
            get => (bool)GetValue(AllCapsProperty);
            set => SetValue(AllCapsProperty, value);
        }

        private void UpdateTextTransform()
        {
            TextTransform = AllCaps ? TextTransform.Uppercase : TextTransform.None;
        }
    }
}
