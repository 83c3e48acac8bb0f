// Stands in for the MvvmCross ResourceLoader plugin: reads text files shipped with the app.
namespace MvvmCross.Plugin.ResourceLoader
{
    /// <summary>
    /// Implemented by the platform (Android reads the app's assets) and registered in the IoC.
    /// </summary>
    public interface IMvxResourceLoader
    {
        /// <summary>
        /// The whole file at resourcePath (e.g. "AppResources/Text/Shared.json"); null, or an
        /// exception, when it does not exist.
        /// </summary>
        string GetTextResource(string resourcePath);
    }
}
