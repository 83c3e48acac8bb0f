using Xamarin.Forms;

namespace SOLTALIX.App.Core.Ui.Extensions
{
    public static class ResourceDictionaryExtensions
    {
        /// <summary>
        /// The DataTemplate under key in the dictionary or its merged dictionaries, or null.
        /// </summary>
        public static DataTemplate GetTemplate(this ResourceDictionary resources, string key)
        {
            return resources.TryGetValue(key, out var value) ? value as DataTemplate : null;
        }

        /// <summary>
        /// The colour under key in the dictionary, else in the application's resources (a page's
        /// own dictionary is still empty in its constructor); Color.Default when neither has it.
        /// </summary>
        public static Color GetColor(this ResourceDictionary resources, string key)
        {
            if (resources.TryGetValue(key, out var value) && value is Color color)
                return color;

            var appResources = Application.Current?.Resources;
            if (appResources != null && appResources != resources && appResources.TryGetValue(key, out value) && value is Color appColor)
                return appColor;

            return Color.Default;
        }
    }
}
