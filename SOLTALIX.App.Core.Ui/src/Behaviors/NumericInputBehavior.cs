using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace SOLTALIX.App.Core.Ui.Behaviors
{
    /// <summary>
    /// Keeps an entry's text a number as it is typed: a change that does not fit the pattern is
    /// undone. A minus sign is only accepted at the start, and only with AllowNegativeInput.
    /// </summary>
    public abstract class NumericInputBehavior : Behavior<Entry>
    {
        public bool AllowNegativeInput { get; set; } = true;

        protected override void OnAttachedTo(Entry entry)
        {
            base.OnAttachedTo(entry);
            entry.TextChanged += OnTextChanged;
        }

        protected override void OnDetachingFrom(Entry entry)
        {
            entry.TextChanged -= OnTextChanged;
            base.OnDetachingFrom(entry);
        }

        /// <summary>
        /// The pattern of the digits after the optional minus sign.
        /// </summary>
        protected abstract string NumberPattern { get; }

        /// <summary>
        /// The text as it should stand, e.g. with the typed decimal separator changed.
        /// </summary>
        protected virtual string Normalize(string text) => text;

        private void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            var entry = (Entry)sender;
            if (string.IsNullOrEmpty(e.NewTextValue))
                return;

            var text = Normalize(e.NewTextValue);
            var pattern = $"^{(AllowNegativeInput ? "-?" : string.Empty)}{NumberPattern}$";
            if (!Regex.IsMatch(text, pattern))
                entry.Text = e.OldTextValue;
            else if (text != e.NewTextValue)
                entry.Text = text;
        }
    }
}
