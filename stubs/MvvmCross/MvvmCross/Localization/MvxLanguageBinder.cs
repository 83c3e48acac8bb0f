// Stands in for MvvmCross: the text source of one type, read from the IMvxTextProvider in the IoC.
using System;
using MvvmCross.Logging;

namespace MvvmCross.Localization
{
    public interface IMvxLanguageBinder
    {
        string GetText(string entryKey);

        string GetText(string entryKey, params object[] args);
    }

    /// <summary>
    /// Never throws: a missing text provider or key gives the key back.
    /// </summary>
    public class MvxLanguageBinder : IMvxLanguageBinder
    {
        private readonly string _namespaceName;
        private readonly string _typeName;

        public MvxLanguageBinder(string namespaceName = null, string typeName = null)
        {
            _namespaceName = namespaceName;
            _typeName = typeName;
        }

        /// <summary>
        /// Resolved on every use, so a binder made before the provider was registered still works.
        /// </summary>
        protected IMvxTextProvider TextProvider => Mvx.IoCProvider.TryResolve(out IMvxTextProvider textProvider) ? textProvider : null;

        public string GetText(string entryKey)
        {
            return GetText(_namespaceName, _typeName, entryKey);
        }

        public string GetText(string entryKey, params object[] args)
        {
            var format = GetText(entryKey);
            try
            {
                return string.Format(format, args);
            }
            catch (FormatException e)
            {
                MvxLog.Error($"Text {_typeName}.{entryKey} does not fit its {args.Length} arguments", e);
                return format;
            }
        }

        protected virtual string GetText(string namespaceKey, string typeKey, string entryKey)
        {
            return TextProvider?.GetText(namespaceKey, typeKey, entryKey) ?? entryKey;
        }
    }
}
