/*
 * Declares Firebase Analytics event logging with zero, one or many string parameters, and setting
 * the user id.
 */
using System.Collections.Generic;

namespace SOLTALIX.App.Core.UserAnalytics.Interfaces
{
    public interface IFirebaseAnalyticsService
    {
        void LogEvent(string eventId);

        void LogEvent(string eventId, string paramName, string value);

        void LogEvent(string eventId, IDictionary<string, string> parameters);

        void SetUserId(string userId);
    }
}
