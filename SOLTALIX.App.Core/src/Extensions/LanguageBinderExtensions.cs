using MvvmCross.Localization;

namespace SOLTALIX.App.Core.Extensions
{
    public static class LanguageBinderExtensions
    {
        /// <summary>
        /// The text for the key, or the key itself when the texts hold none (the binder then gives
        /// back its lookup string, "namespace|type|key").
        /// </summary>
        public static string GetTextOrDefault(this IMvxLanguageBinder languageBinder, string key)
        {
            var text = languageBinder.GetText(key);
            return string.IsNullOrEmpty(text) || text.EndsWith("|" + key) ? key : text;
        }
    }
}
