/*
 * Pairs a minimum version string with the list of supported API version strings.
 */
using System.Collections.Generic;

namespace SOLTALIX.App.Core.Models
{
    public class ApiVersion
    {
        public ApiVersion()
        {
        }

        public ApiVersion(string minimumVersion, ICollection<string> apiVersions)
        {
            MinimumVersion = minimumVersion;
            // Copies the given collection into a new list, so later changes to the caller's
            // collection do not show here; a null argument throws.
            ApiVersions = new List<string>(apiVersions);
        }

        public string MinimumVersion { get; set; }
        public IList<string> ApiVersions { get; set; }
    }
}
