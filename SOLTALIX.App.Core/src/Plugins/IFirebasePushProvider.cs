/*
 * Registers for push notifications and reports success as a bool.
 */
using System.Threading.Tasks;

namespace SOLTALIX.App.Core.Plugins
{
    public interface IFirebasePushProvider
    {
        Task<bool> RegisterForPushNotifications();
    }
}
