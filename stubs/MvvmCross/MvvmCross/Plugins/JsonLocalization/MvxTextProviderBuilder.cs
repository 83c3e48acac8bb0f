// Stands in for the MvvmCross JsonLocalization plugin: texts from one flat JSON file per type.
using System;
using System.Collections.Generic;
using MvvmCross.Localization;
using MvvmCross.Logging;
using MvvmCross.Plugin.ResourceLoader;
using Newtonsoft.Json;

namespace MvvmCross.Plugin.JsonLocalization
{
    public interface IMvxTextProviderBuilder
    {
        IMvxTextProvider TextProvider { get; }
    }

    /// <summary>
    /// For every entry of ResourceFiles (type key → file name) the provider holds the texts of
    /// "rootFolder/fileName.json", a JSON object of key → text, under (generalNamespace, type key).
    /// The files are read through the IMvxResourceLoader in the IoC on the first lookup; a missing
    /// file is logged and its texts fall back to their keys.
    /// </summary>
    public class MvxTextProviderBuilder : IMvxTextProviderBuilder
    {
        private readonly string _generalNamespace;
        private readonly string _rootFolder;
        private readonly Lazy<Dictionary<string, string>> _texts;

        public MvxTextProviderBuilder(string generalNamespace, string rootFolder)
        {
            _generalNamespace = generalNamespace;
            _rootFolder = rootFolder;
            _texts = new Lazy<Dictionary<string, string>>(LoadTexts);
            TextProvider = new JsonTextProvider(this);
        }

        public IMvxTextProvider TextProvider { get; }

        protected virtual IDictionary<string, string> ResourceFiles => new Dictionary<string, string>();

        private static string Key(string namespaceKey, string typeKey, string name) => $"{namespaceKey}|{typeKey}|{name}";

        private Dictionary<string, string> LoadTexts()
        {
            var texts = new Dictionary<string, string>();
            if (!Mvx.IoCProvider.TryResolve(out IMvxResourceLoader resourceLoader))
            {
                MvxLog.Warn("No IMvxResourceLoader is registered: no texts are loaded");
                return texts;
            }

            foreach (var resourceFile in ResourceFiles)
            {
                var path = $"{_rootFolder}/{resourceFile.Value}.json";
                try
                {
                    var json = resourceLoader.GetTextResource(path);
                    if (string.IsNullOrEmpty(json))
                    {
                        MvxLog.Warn($"Text file {path} is missing");
                        continue;
                    }

                    foreach (var entry in JsonConvert.DeserializeObject<Dictionary<string, string>>(json))
                        texts[Key(_generalNamespace, resourceFile.Key, entry.Key)] = entry.Value;
                }
                catch (Exception e)
                {
                    MvxLog.Error($"Text file {path} could not be read", e);
                }
            }

            return texts;
        }

        private class JsonTextProvider : IMvxTextProvider
        {
            private readonly MvxTextProviderBuilder _builder;

            public JsonTextProvider(MvxTextProviderBuilder builder)
            {
                _builder = builder;
            }

            public string GetText(string namespaceKey, string typeKey, string name)
            {
                return TryGetText(out var text, namespaceKey, typeKey, name) ? text : name;
            }

            public bool TryGetText(out string textValue, string namespaceKey, string typeKey, string name)
            {
                return _builder._texts.Value.TryGetValue(Key(namespaceKey, typeKey, name), out textValue);
            }
        }
    }
}
