/*
 * Sends analytics events to Firebase Analytics on Android. All LogEvent overloads end in the
 * dictionary overload, which copies each parameter into a Bundle as a string. The Firebase
 * instance is fetched from the application context on every use rather than kept in a field.
 */
using System.Collections.Generic;
using Android.OS;
using Firebase.Analytics;
using SOLTALIX.App.Core.UserAnalytics.Interfaces;
using AndroidApplication = Android.App.Application;

namespace SOLTALIX.App.Droid.Analytics
{
    /// <summary>
    /// Sends the app's analytics events to Firebase Analytics, each parameter as a string.
    /// </summary>
    public class FirebaseAnalyticsService : IFirebaseAnalyticsService
    {
        private FirebaseAnalytics Analytics => FirebaseAnalytics.GetInstance(AndroidApplication.Context);

        public void LogEvent(string eventId)
        {
            // An event without parameters passes null, which the dictionary overload turns into an
            // empty bundle.
            LogEvent(eventId, null);
        }

        public void LogEvent(string eventId, string paramName, string value)
        {
            // A null paramName makes the dictionary initializer throw ArgumentNullException before
            // anything is logged.
            LogEvent(eventId, new Dictionary<string, string> { { paramName, value } });
        }

        public void LogEvent(string eventId, IDictionary<string, string> parameters)
        {
            var bundle = new Bundle();
            // A null dictionary is treated as empty, so the event is still logged without
            // parameters.
            foreach (var parameter in parameters ?? new Dictionary<string, string>())
            {
                bundle.PutString(parameter.Key, parameter.Value);
            }

            Analytics.LogEvent(eventId, bundle);
        }

        public void SetUserId(string userId)
        {
            Analytics.SetUserId(userId);
        }
    }
}
