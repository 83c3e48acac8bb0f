/*
 * Declares usage tracking for views, for named events with optional string properties, and for
 * form saves.
 */
using System.Collections.Generic;
using SOLTALIX.App.Core.Forms;

namespace SOLTALIX.App.Core.UserAnalytics.Interfaces
{
    public interface IAnalyticsService
    {
        void TrackView(string viewName);

        void TrackEvent(string eventName, IDictionary<string, string> eventProperties = null);

        /// <summary>
        /// Because the enum is nested, callers write IAnalyticsService.FormSaveAction; each form
        /// save is tagged as Create, Update or Duplicate.
        /// </summary>
        enum FormSaveAction
        {
            Create,
            Update,
            Duplicate
        }

        void TrackSaveForm(Form form, string formName, FormSaveAction action, IDictionary<string, string> extraEventProperties = null);

        void TrackSaveForm(IEnumerable<Form> forms, string formName, FormSaveAction action);
    }
}
