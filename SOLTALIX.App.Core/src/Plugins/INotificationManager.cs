/*
 * Shows a notification with a title and a message, and removes it again.
 */
namespace SOLTALIX.App.Core.Plugins
{
    public interface INotificationManager
    {
        void SetNotification(string title, string message);
        void RemoveNotification();
    }
}
