// Stands in for Microsoft.AppCenter.Analytics: tracked events are recorded, not sent.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Microsoft.AppCenter.Analytics
{
    public static class Analytics
    {
        private static readonly List<TrackedEvent> _trackedEvents = new List<TrackedEvent>();

        public static IReadOnlyList<TrackedEvent> TrackedEvents
        {
            get
            {
                lock (_trackedEvents)
                {
                    return _trackedEvents.ToList();
                }
            }
        }

        /// <summary>
        /// Analytics is enabled once AppCenter.Start has started it; the task is already finished.
        /// </summary>
        public static Task<bool> IsEnabledAsync()
            => Task.FromResult(AppCenter.IsStarted(typeof(Analytics)));

        /// <summary>
        /// Unlike App Center, which drops events while Analytics is not started or is disabled,
        /// this stub records every call and skips name and property checks.
        /// </summary>
        public static void TrackEvent(string name, IDictionary<string, string> properties = null)
        {
            lock (_trackedEvents)
            {
                _trackedEvents.Add(new TrackedEvent(name, properties));
            }
        }
    }

    public class TrackedEvent
    {
        public TrackedEvent(string name, IDictionary<string, string> properties)
        {
            Name = name;
            Properties = properties;
        }

        public string Name { get; }

        public IDictionary<string, string> Properties { get; }
    }
}
