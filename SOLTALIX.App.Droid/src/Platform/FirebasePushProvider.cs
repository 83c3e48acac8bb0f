/*
 * Reports push registration as successful at once; the returned task is already completed with
 * true and nothing else is done.
 */
using System.Threading.Tasks;
using Firebase.Messaging;
using SOLTALIX.App.Core.Plugins;

namespace SOLTALIX.App.Droid.Platform
{
    public class FirebasePushProvider : IFirebasePushProvider
    {
        public FirebasePushProvider()
        {
        }

        public Task<bool> RegisterForPushNotifications()
        {
            return Task.FromResult(true);
        }
    }
}
