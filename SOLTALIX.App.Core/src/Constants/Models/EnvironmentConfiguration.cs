/*
 * Immutable holder that pairs an EnvironmentType with its base URL and an optional hostname, which
 * is null when the caller does not pass one.
 */
namespace SOLTALIX.App.Core.Constants.Models
{
    public class EnvironmentConfiguration
    {
        public EnvironmentType Environment { get; }
        public string BaseUrl { get; }
        public string Hostname { get; }

        public EnvironmentConfiguration(EnvironmentType environment, string baseUrl, string hostname = null)
        {
            Environment = environment;
            BaseUrl = baseUrl;
            Hostname = hostname;
        }
    }
}
