/*
 * Supplies the JSON localization plugin with the text resource names to load, under the base
 * "SOLTALIX.App" and "AppResources/Text" settings. Names come from creatable types in this
 * assembly whose TextResourceAttribute has Exclude set to false, using ResourceName or else the
 * type name, plus TextConstants.Topics. Blank names are dropped and duplicates merged, and each
 * name maps to itself.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using SOLTALIX.App.Core.Attributes;
using SOLTALIX.App.Core.Constants;
using MvvmCross;
using MvvmCross.IoC;
using MvvmCross.Plugin.JsonLocalization;

namespace SOLTALIX.App.Core.TextProviders
{
    public class TextProviderBuilder : MvxTextProviderBuilder
    {
        public TextProviderBuilder() : base("SOLTALIX.App", "AppResources/Text")
        {
        }

        protected override IDictionary<string, string> ResourceFiles
        {
            get
            {
                // Types without the attribute are skipped, because a null Exclude compared with
                // false is false.
                var viewModelResources = GetType().GetTypeInfo().Assembly.CreatableTypes().Where(t =>
                    t.GetCustomAttribute<TextResourceAttribute>()?.Exclude == false).Select(type =>
                    type.GetCustomAttribute<TextResourceAttribute>()?.ResourceName ?? type.Name).ToList();

                viewModelResources.AddRange(TextConstants.Topics);

                return viewModelResources.Where(key => !string.IsNullOrWhiteSpace(key)).Distinct()
                    .ToDictionary(key => key, value => value);
            }
        }
    }
}
