using MvvmCross.Localization;
using SOLTALIX.App.Core.TextProviders.Interfaces;

namespace SOLTALIX.App.Core.TextProviders
{
    /// <summary>
    /// Texts shared by the whole app: GetText reads the "Shared" texts and GetErrorText the
    /// "GenericErrors" texts. It uses plain MvxLanguageBinders, since it is used before IUserService
    /// is registered and EbLanguageBinder resolves that service when it is built.
    /// </summary>
    public class SharedTextProvider : ISharedTextProvider
    {
        private const string SharedResourceName = "Shared";
        private const string ErrorResourceName = "GenericErrors";

        private readonly string _namespaceName;

        public SharedTextProvider(string namespaceName)
        {
            _namespaceName = namespaceName;
        }

        public string GetText(string entryKey) => GetTextFromResource(SharedResourceName, entryKey);

        public string GetText(string entryKey, params object[] args) => GetTextFromResource(SharedResourceName, entryKey, args);

        public string GetErrorText(string entryKey) => GetTextFromResource(ErrorResourceName, entryKey);

        public string GetErrorText(string entryKey, params object[] args) => GetTextFromResource(ErrorResourceName, entryKey, args);

        public IMvxLanguageBinder GetTextResource(string resourceName) => new MvxLanguageBinder(_namespaceName, resourceName);

        public string GetTextFromResource(string resourceName, string entryKey) => GetTextResource(resourceName).GetText(entryKey);

        public string GetTextFromResource(string resourceName, string entryKey, params object[] args) =>
            GetTextResource(resourceName).GetText(entryKey, args);
    }
}
