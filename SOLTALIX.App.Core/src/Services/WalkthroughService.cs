/*
 * Decides which walkthroughs to show by comparing the versions of walkthroughs embedded as JSON
 * resources with the lowest and highest versions already shown, which are kept in preferences.
 * Resources are read and deserialized on first use, sorted by AppVersion, and cached for the
 * lifetime of the service. Stored version strings default to 1.0.0 and are parsed lazily.
 * SetShownWalkthroughVersions writes new values and clears the cached parses. Version 1.1.0 marks
 * the welcome walkthrough: it decides IsNewUser and is left out of the fallback list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SOLTALIX.App.Core.Models.Walkthrough;
using SOLTALIX.App.Core.Services.Interfaces;
using SOLTALIX.App.Core.Wrappers.Interfaces;
using Newtonsoft.Json;

namespace SOLTALIX.App.Core.Services
{
    public class WalkthroughService : IWalkthroughService
    {
        public const string HighestVersionPreferenceKey = "HighestWalkthroughVersion";
        public const string LowestVersionPreferenceKey = "LowestWalkthroughVersion";
        public const string ResourceFolder = "Walkthrough";

        private readonly IPreferences _preferences;
        private readonly IResourceProvider _resourceProvider;
        
        private Version _parsedLowestShownVersion;
        private Version _parsedHighestShownVersion;
        /// <summary>
        /// Null until the first query loads the resources, and never reloaded after that.
        /// </summary>
        private IList<Models.Walkthrough.Walkthrough> _walkthroughs;

        public WalkthroughService(IPreferences preferences, IResourceProvider resourceProvider)
        {
            _preferences = preferences;
            _resourceProvider = resourceProvider;
        }

        public async Task<bool> NewAvailable()
        {
            if (_walkthroughs == null)
            {
                _walkthroughs = await GetWalkthroughsFromResources();
            }

            // True when any walkthrough is strictly newer than the highest shown version.
            return _walkthroughs
                .Any(x => x.ParsedVersion > ParsedHighestShownVersion);
        }
        
        public async Task<bool> Available()
        {
            if (_walkthroughs == null)
            {
                _walkthroughs = await GetWalkthroughsFromResources();
            }

            // Uses >= so that a walkthrough exactly at the lowest shown version still counts.
            return _walkthroughs.Any(x => x.ParsedVersion >= ParsedLowestShownVersion);
        }
        
        public bool IsNewUser()
        {
            // True with the default 1.0.0 stored. It becomes false once 1.1.0 or later is
            // recorded.
            return ParsedHighestShownVersion < WelcomeInfoVersion;
        }
        
        public async Task<IList<Models.Walkthrough.Walkthrough>> GetNewWalkthroughs()
        {
            if (_walkthroughs == null)
            {
                _walkthroughs = await GetWalkthroughsFromResources();
            }

            return _walkthroughs
                .Where(x => x.ParsedVersion > ParsedHighestShownVersion)
                .ToList();
        }

        public async Task<IList<Models.Walkthrough.Walkthrough>> GetLatestWalkthroughs()
        {
            if (_walkthroughs == null)
            {
                _walkthroughs = await GetWalkthroughsFromResources();
            }

            var walkthroughs = _walkthroughs
                .Where(x => x.ParsedVersion > ParsedHighestShownVersion)
                .ToList();
            
            // New walkthroughs take priority. Only when there are none does this fall back to all
            // walkthroughs at or above the lowest shown version, minus the welcome one. For
            // example, with 1.0.0 and 1.3.0 stored and walkthroughs 1.1.0, 1.2.0 and 1.3.0, it
            // returns 1.2.0 and 1.3.0. If the highest stored version were 1.2.0 instead, it would
            // return just 1.3.0.
            return walkthroughs.Any() 
                ? walkthroughs 
                : _walkthroughs
                    .Where(x => x.ParsedVersion >= ParsedLowestShownVersion && x.ParsedVersion != WelcomeInfoVersion)
                    .ToList();
        }

        public void SetShownWalkthroughVersions(string lowestVersion, string highestVersion)
        {
            LowestShownWalkthroughVersion = lowestVersion;
            HighestShownWalkthroughVersion = highestVersion;
        }

        private async Task<IList<Models.Walkthrough.Walkthrough>> GetWalkthroughsFromResources()
        {
            var walkthroughResourcesNames = _resourceProvider.GetManifestResourceNames(ResourceFolder);
            var walkthroughs = new List<Models.Walkthrough.Walkthrough>();

            foreach (var walkthroughResourceName in walkthroughResourcesNames)
            {
                var walkthroughAsString = await _resourceProvider.GetTextFromEmbeddedResource(walkthroughResourceName);
                // Empty or whitespace resources are skipped rather than deserialized.
                if (!string.IsNullOrWhiteSpace(walkthroughAsString))
                {
                    walkthroughs.Add(JsonConvert.DeserializeObject<Models.Walkthrough.Walkthrough>(walkthroughAsString));
                }
            }

            return walkthroughs.OrderBy(x => x.AppVersion).ToList();
        }
        
        private string HighestShownWalkthroughVersion
        {
            get => _preferences.Get(HighestVersionPreferenceKey, "1.0.0");
            set
            {
                _preferences.Set(HighestVersionPreferenceKey, value);
                // Clearing the cached parse makes the next read parse the new value.
                _parsedHighestShownVersion = null;
            }
        }

        private string LowestShownWalkthroughVersion
        {
            get => _preferences.Get(LowestVersionPreferenceKey, "1.0.0");
            set
            {
                _preferences.Set(LowestVersionPreferenceKey, value);
                _parsedLowestShownVersion = null;
            }
        }

        private Version ParsedHighestShownVersion
        {
            get
            {
                // Version.Parse throws on malformed text, so the strings passed to
                // SetShownWalkthroughVersions must be valid versions.
                _parsedHighestShownVersion ??= Version.Parse(HighestShownWalkthroughVersion);
                return _parsedHighestShownVersion;
            }
        }

        private Version ParsedLowestShownVersion
        {
            get
            {
                _parsedLowestShownVersion ??= Version.Parse(LowestShownWalkthroughVersion);
                return _parsedLowestShownVersion;
            }
        }
        
        /// <summary>
        /// Created anew on each read. Comparisons with it are by value, so this does not affect the
        /// results.
        /// </summary>
        private Version WelcomeInfoVersion => new(1, 1, 0);
    }
}
