/*
 * Groups app-wide constants: limits for inactivity, administratie selection and failed pincode
 * attempts, store links, per-platform AppCenter keys and date formats.
 */
namespace SOLTALIX.App.Core.Constants
{
    public static class AppConstants
    {
        /// <summary>
        /// The unit is minutes, so a caller converting to seconds gets 15 × 60 = 900.
        /// </summary>
        public const int MaxInactiveMinutes = 15;

        public const int AdministratieSelectedThreshold = 3;

        /// <summary>
        /// After this many failed attempts, a caller comparing a counter against this value would
        /// react on the fifth failure.
        /// </summary>
        public const int MaxFailedPincodeAttempts = 5;

        public const string AppStore = "https://apps.apple.com/us/app/example-app/id0000000000?l=nl&ls=1";

        public const string PlayStore = "https://play.google.com/store/apps/details?id=com.example.app";

        public static class AppCenter
        {
            public const string AndroidKey = "<APPCENTER_ANDROID_KEY>";

            public const string IosKey = "<APPCENTER_IOS_KEY>";
        }

        public static class Formatting
        {
            /// <summary>
            /// Puts a two-digit day and a two-digit month before a four-digit year, separated by
            /// dashes. DefaultDateTimeFormat appends a 24-hour HH:mm time to the same pattern.
            /// </summary>
            public const string DefaultDateFormat = "dd-MM-yyyy";

            public const string DefaultDateTimeFormat = "dd-MM-yyyy HH:mm";
        }
    }
}
