/*
 * Sends every analytics event to both App Center Analytics and the Firebase analytics service
 * passed to the constructor. TrackView puts "view_" before the view name. TrackEvent passes the
 * name and properties unchanged to both services. TrackSaveForm turns a form into properties that
 * only record whether each field was filled in, adds any extra properties, and names the event
 * after the form and the save action. The overload that takes several forms first merges them into
 * one form.
 */
using System.Collections.Generic;
using System.Linq;
using SOLTALIX.App.Core.Forms;
using SOLTALIX.App.Core.UserAnalytics.Interfaces;
using Microsoft.AppCenter.Analytics;

namespace SOLTALIX.App.Core.UserAnalytics
{
    public class AnalyticsService : IAnalyticsService
    {
        private readonly IFirebaseAnalyticsService _firebaseAnalytics;

        public AnalyticsService(IFirebaseAnalyticsService firebaseAnalytics)
        {
            _firebaseAnalytics = firebaseAnalytics;
        }

        public void TrackView(string viewName)
        {
            var name = "view_" + viewName;

            // This blocks on the async enabled check. When App Center analytics is disabled, only
            // Firebase receives the view event.
            if (Analytics.IsEnabledAsync().Result)
            {
                Analytics.TrackEvent(name);
            }

            _firebaseAnalytics.LogEvent(name);
        }

        public void TrackEvent(string eventName, IDictionary<string, string> eventProperties = null)
        {
            // Unlike TrackView, no enabled check is made here, so both services are called each
            // time.
            Analytics.TrackEvent(eventName, eventProperties);
            _firebaseAnalytics.LogEvent(eventName, eventProperties);
        }

        public void TrackSaveForm(Form form, string formName, IAnalyticsService.FormSaveAction action, IDictionary<string, string> extraEventProperties = null)
        {
            // Field values are never sent. Each key maps to "Ingevuld" when its value HasValue,
            // otherwise to "NietIngevuld".
            var eventProperties = form.ToDictionary(kvp => kvp.Key, kvp => kvp.Value.HasValue ? "Ingevuld" : "NietIngevuld");

            string GetActionName(IAnalyticsService.FormSaveAction saveAction)
            {
                switch (saveAction)
                {
                    case IAnalyticsService.FormSaveAction.Create:
                        return "Toegevoegd";
                    case IAnalyticsService.FormSaveAction.Update:
                        return "Bewerkt";
                    case IAnalyticsService.FormSaveAction.Duplicate:
                        return "Gekopieerd";
                }

                // An action outside the three handled cases gives an empty suffix, so the event
                // name ends with the underscore, e.g. "Factuur_".
                return string.Empty;
            }

            if (extraEventProperties != null)
            {
                foreach (var kvp in extraEventProperties)
                {
                    // Dictionary.Add throws on a key that already exists, so extra property keys
                    // must not match any form field key.
                    eventProperties.Add(kvp.Key, kvp.Value);
                }
            }

            // Example: formName "Factuur" with FormSaveAction.Update logs "Factuur_Bewerkt".
            TrackEvent(formName + "_" + GetActionName(action), eventProperties);
        }

        public void TrackSaveForm(IEnumerable<Form> forms, string formName, IAnalyticsService.FormSaveAction action)
        {
            var collectiveForm = new Form();
            foreach (var form in forms)
            {
                foreach (var kvp in form)
                {
                    // The fields of all forms go into one form, so the whole batch is logged as a
                    // single event.
                    collectiveForm.Add(kvp.Key, kvp.Value);
                }
            }

            // This overload cannot pass extra properties.
            TrackSaveForm(collectiveForm, formName, action);
        }
    }
}
