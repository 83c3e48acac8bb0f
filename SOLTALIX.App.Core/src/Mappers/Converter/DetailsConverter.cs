/*
 * Turns any object into a Details view model for AutoMapper, following a configuration picked for
 * the source. Each configured section collects the source's public properties whose values are
 * set, in configured order, and applies a format function or a translated enum name. Labels and
 * headers come from a language binder named in the configuration; the shared text source is the
 * fallback for enum names.
 */
namespace SOLTALIX.App.Core.Mappers.Converter
{
    using AutoMapper;
    using SOLTALIX.App.Core.Constants;
    using SOLTALIX.App.Core.Extensions;
    using SOLTALIX.App.Core.Observables.Details;
    using SOLTALIX.App.Core.TextProviders;
    using MvvmCross.Localization;
    using System.Collections.Generic;
    using System.Linq;

    public class DetailsConverter<TInput> : ITypeConverter<TInput, Details>
    {
        /// <summary>
        /// Fallback text source, used only for enum values that the configuration's own text source
        /// does not translate.
        /// </summary>
        public IMvxLanguageBinder SharedTextSource = new EbLanguageBinder("SOLTALIX.App", "Shared");

        public Details Convert(TInput source, Details destination, ResolutionContext context)
        {
            var detailsConfig = DetailsConfiguration.GetDetailsConfig(source);

            // Reads all public instance property values of the compile-time type TInput, not of
            // the runtime type, keyed by property name.
            var propertyValues = typeof(TInput)
                .GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance)
                .ToDictionary(prop => prop.Name, prop => prop.GetValue(source, null));
            var languageBinder = new MvxLanguageBinder("SOLTALIX.App", detailsConfig.TextSourceName);

            var detailsSections = new Details();
            foreach (var sectionConfig in detailsConfig.SectionConfigs)
            {
                var detailsSection = new DetailsSection
                {
                    Header = sectionConfig.SectionHeaderKey == null
                                                 ? string.Empty
                                                 : languageBinder.GetTextOrDefault(sectionConfig.SectionHeaderKey)
                };

                // Keeps only the properties listed in this section whose value passes
                // IsValidValue.
                var detailsFound = propertyValues
                    .Where(kv => sectionConfig
                        .Properties
                        .Contains(kv.Key) && IsValidValue(kv.Value))
                    .ToList();

                // A section with no set values is left out entirely, so its header is not shown
                // either.
                if (detailsFound.Any())
                {
                    var detailItems = new List<DetailItem>();

                    // Walking the configured names rather than the reflected ones keeps the items
                    // in configured order.
                    foreach (var propertyName in sectionConfig.Properties)
                    {
                        if (detailsFound.Any(p => p.Key == propertyName))
                        {
                            var found = detailsFound.First(p => p.Key == propertyName);
                            var value = found.Value;

                            // A configured format function takes precedence over the translation
                            // of enum values.
                            if (sectionConfig.PropertyValueFormatFuncs.TryGetValue(propertyName, out var func))
                            {
                                value = func(value);
                            }
                            else if (found.Value.GetType().IsEnum)
                            {
                                value = languageBinder.GetTextOrDefault(found.Value.ToString());
                                // A result equal to the enum's name is treated as untranslated, so
                                // the shared text source is tried next.
                                if (value.Equals(found.Value.ToString()))
                                {
                                    value = SharedTextSource.GetTextOrDefault(found.Value.ToString());
                                }
                            }

                            detailItems.Add(new DetailItem
                            {
                                PropertyName = found.Key,
                                Value = value,
                                Label = languageBinder.GetTextOrDefault(found.Key)
                            });
                        }
                    }

                    detailsSection.DetailItems = detailItems.ToMvxObservableCollection();
                    detailsSections.AddSection(detailsSection);
                }
            }
            return detailsSections;
        }

        /// <summary>
        /// Null and blank or whitespace strings count as unset, while values such as 0 or false are
        /// still shown.
        /// </summary>
        private bool IsValidValue(object value)
        {
            if (value == null)
                return false;

            if (value is string stringValue && string.IsNullOrWhiteSpace(stringValue))
                return false;

            return true;
        }
    }
}
