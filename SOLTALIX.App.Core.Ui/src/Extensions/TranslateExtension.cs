using System;
using SOLTALIX.App.Core.Ui.Converters;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SOLTALIX.App.Core.Ui.Extensions
{
    /// <summary>
    /// {Translate Key, TextSource={Binding Path}}: the text under Key of the language binder that
    /// the TextSource binding gives, as {Binding Path, Converter={StaticResource Language},
    /// ConverterParameter=Key} would.
    /// </summary>
    [ContentProperty(nameof(Key))]
    public class TranslateExtension : IMarkupExtension<BindingBase>
    {
        private static readonly IValueConverter LanguageConverter = new NativeLanguageConverter();

        public string Key { get; set; }

        public BindingBase TextSource { get; set; }

        public BindingBase ProvideValue(IServiceProvider serviceProvider)
        {
            var textSource = TextSource as Binding ?? new Binding(nameof(TextSource));
            return new Binding(textSource.Path, BindingMode.OneWay, LanguageConverter, Key, source: textSource.Source);
        }

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => ProvideValue(serviceProvider);
    }
}
