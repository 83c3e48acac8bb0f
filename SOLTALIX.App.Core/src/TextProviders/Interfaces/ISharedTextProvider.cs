/*
 * Declares localized text lookup by entry key, with variants for error text and for a named
 * resource. Each variant has an overload that takes params object[] args, and GetTextResource
 * returns an MvvmCross IMvxLanguageBinder.
 */
using MvvmCross.Localization;

namespace SOLTALIX.App.Core.TextProviders.Interfaces
{
    public interface ISharedTextProvider
    {
        string GetText(string entryKey);

        string GetText(string entryKey, params object[] args);

        string GetErrorText(string entryKey);

        string GetErrorText(string entryKey, params object[] args);

        IMvxLanguageBinder GetTextResource(string resourceName);

        string GetTextFromResource(string resourceName, string entryKey);

        string GetTextFromResource(string resourceName, string entryKey, params object[] args);
    }
}
