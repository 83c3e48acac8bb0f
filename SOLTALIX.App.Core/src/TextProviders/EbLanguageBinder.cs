/*
 * Picks localized text for the current administration, preferring suffixed key variants. The
 * constructor resolves the user service once and stores two flags, and every GetText call tries
 * the matching suffixed keys before falling back to the base binder's plain lookup. Since the
 * flags are fixed per instance, a binder built before login or before a switch of administration
 * keeps using plain keys or the old administration's variants.
 */
using MvvmCross.Localization;
using System;
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Core.Services.Interfaces;
using MvvmCross;

namespace SOLTALIX.App.Core.TextProviders
{
    /// <summary>
    /// Chooses labels by kind of administration, trying the most specific key first.
    /// </summary>
    public class EbLanguageBinder : MvxLanguageBinder
    {
        private bool _isVerenigingStichting;
        private bool _isNietBtwPlichtig;

        public EbLanguageBinder(string namespaceName = null, string typeName = null) : base(namespaceName, typeName)
        {
            // IUserService must be registered in the container before any binder is constructed.
            var userService = Mvx.IoCProvider.Resolve<IUserService>();

            // Read once at construction, so a later switch of administration is not reflected.
            // Without a logged-in user both flags are false.
            _isVerenigingStichting = userService.LoggedInUser?.CurrentAdministratie?.Soort == AdministratieSoort.VerenigingOfStichting;
            _isNietBtwPlichtig = userService.LoggedInUser?.CurrentAdministratie?.IsBtwPlichtig == false;
        }

        /// <summary>
        /// The type's namespace and name become the namespace and type keys used in every lookup.
        /// </summary>
        public EbLanguageBinder(Type owningObject) : this(owningObject.Namespace, owningObject.Name)
        {
        }

        private const string VerenigingStichtingSuffix = "_vs";
        /// <summary>
        /// The combined key always puts _vs before _geenbtw, so resources must use that order.
        /// </summary>
        private const string NietBtwPlichtigSuffix = "_geenbtw";

        /// <summary>
        /// For example, "Total" is tried as "Total_vs_geenbtw", then "Total_vs", then
        /// "Total_geenbtw", and finally plain "Total".
        /// </summary>
        protected override string GetText(string namespaceKey, string typeKey, string entryKey)
        {
            // The combined key is tried only when both flags are set, and a miss falls through to
            // the single-suffix keys below.
            if (_isVerenigingStichting && _isNietBtwPlichtig)
            {
                var verenigingStichtingGeenBtwKey = $"{entryKey}{VerenigingStichtingSuffix}{NietBtwPlichtigSuffix}";
                if (TextProvider.TryGetText(out string textVerenigingStichtingGeenBtw, namespaceKey, typeKey,
                    verenigingStichtingGeenBtwKey))
                {
                    return textVerenigingStichtingGeenBtw;
                }
            }

            if (_isVerenigingStichting)
            {
                var verenigingStichtingKey = $"{entryKey}{VerenigingStichtingSuffix}";
                if (TextProvider.TryGetText(out string textVerenigingStichting, namespaceKey, typeKey,
                    verenigingStichtingKey))
                {
                    return textVerenigingStichting;
                }
            }

            // When both flags are set, this is reached only after the combined and _vs keys both
            // miss.
            if (_isNietBtwPlichtig)
            {
                var nietBtwPlichtigKey = $"{entryKey}{NietBtwPlichtigSuffix}";
                if (TextProvider.TryGetText(out string textNietBtwPlichtig, namespaceKey, typeKey, nietBtwPlichtigKey))
                {
                    return textNietBtwPlichtig;
                }
            }

            // Reached with no flags set, or when no suffixed entry exists.
            return base.GetText(namespaceKey,typeKey,entryKey);
        }
    }
}
