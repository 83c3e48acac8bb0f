/*
 * Looks up localized texts through MvvmCross language binders, all under the namespace passed to
 * the constructor. The shared and error overloads differ only in the resource name they pass to
 * GetTextFromResource. Each lookup creates a fresh MvxLanguageBinder, so the provider itself holds
 * no state beyond the namespace.
 */
using MvvmCross.Localization;
using SOLTALIX.App.Core.TextProviders.Interfaces;

namespace SOLTALIX.App.Core.TextProviders
{
    /// <summary>
    /// Texts used all over the app: GetText reads "Shared", GetErrorText "GenericErrors". It
    /// builds plain binders, since it is used before the user service is registered.
    /// </summary>
    public class SharedTextProvider : ISharedTextProvider
    {
        private const string SharedResource = "Shared";
        private const string ErrorResource = "GenericErrors";
        private readonly string _namespaceName;

        public SharedTextProvider(string namespaceName)
        {
            _namespaceName = namespaceName;
        }

        public string GetText(string entryKey) => GetTextFromResource(SharedResource, entryKey);

        public string GetText(string entryKey, params object[] args) => GetTextFromResource(SharedResource, entryKey, args);

        public string GetErrorText(string entryKey) => GetTextFromResource(ErrorResource, entryKey);

        public string GetErrorText(string entryKey, params object[] args) => GetTextFromResource(ErrorResource, entryKey, args);

        /// <summary>
        /// A new binder is created on every call; nothing is cached between lookups.
        /// </summary>
        public IMvxLanguageBinder GetTextResource(string resourceName) => new MvxLanguageBinder(_namespaceName, resourceName);

        public string GetTextFromResource(string resourceName, string entryKey) => GetTextResource(resourceName).GetText(entryKey);

        /// <summary>
        /// The args are handed to the binder's GetText overload, which fills them into the
        /// looked-up text.
        /// </summary>
        public string GetTextFromResource(string resourceName, string entryKey, params object[] args) => GetTextResource(resourceName).GetText(entryKey, args);
    }
}
