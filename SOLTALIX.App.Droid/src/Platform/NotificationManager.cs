/*
 * Shows and removes one ongoing notification for a running timer. The constructor registers the
 * notification channel on Android 8 and later, SetNotification posts or replaces the notification
 * under a fixed id, and RemoveNotification cancels that same id, so at most one of these
 * notifications exists. Tapping it opens MainActivity with the timer action.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using SOLTALIX.App.Core.Plugins;
using Java.Lang;
using AndroidApplication = Android.App.Application;
using AndroidX.Core.App;

namespace SOLTALIX.App.Droid.Platform
{
    public class NotificationManager : INotificationManager
    {
        private const string _channelId = "Tijdregistratie";
        private const string _channelName = "Ledgerbook";
        /// <summary>
        /// Fixed id: each SetNotification call replaces the previous notification instead of adding
        /// another.
        /// </summary>
        private const int _notificationId = 1;

        public NotificationManager()
        {
            CreateNotificationChannel();
        }

        public void SetNotification(string title, string message)
        {
            var intent = new Intent(AndroidApplication.Context, typeof(MainActivity));
            // The action lets MainActivity tell a tap on this notification apart from a normal
            // launch.
            intent.SetAction(MainActivity.ActionOpenTimer);
            // Immutable is required for PendingIntents on Android 12 and later; request code 0
            // with an equal intent reuses the same PendingIntent.
            var pendingIntent = PendingIntent.GetActivity(AndroidApplication.Context, 0, intent, PendingIntentFlags.Immutable);
            // The channel id must match the channel created in the constructor, or Android 8 and
            // later will not show the notification.
            var builder = new NotificationCompat.Builder(AndroidApplication.Context, _channelId)
                .SetContentTitle(title)
                .SetContentText(message)
                .SetOngoing(true)
                .SetSmallIcon(SOLTALIX.App.Droid.Resource.Drawable.ic_access_time_white)
                .SetContentIntent(pendingIntent)
                .SetPriority((int)NotificationPriority.High)
                .SetLargeIcon(BitmapFactory.DecodeResource(AndroidApplication.Context.Resources, SOLTALIX.App.Droid.Resource.Drawable.ic_stat_name))
                .SetBadgeIconType( NotificationCompat.BadgeIconNone); // Don't show on home screen
            GetAndroidNotificationManager().Notify(_notificationId, builder.Build());
        }

        public void RemoveNotification()
        {
            GetAndroidNotificationManager().Cancel(_notificationId);
        }

        private void CreateNotificationChannel()
        {
            // Channels exist only from API 26; older versions ignore the channel id.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
            {
                var channelNameJava = new Java.Lang.String(_channelName);
                // The object initializer runs after the constructor, so the channel is registered
                // with Low importance rather than Default.
                var channel = new Android.App.NotificationChannel(
                    _channelId, 
                    channelNameJava, 
                    Android.App.NotificationImportance.Default)
                {
                    Description = "Timer loopt",
                    Importance = Android.App.NotificationImportance.Low,
                };

                // Creating a channel whose id already exists updates it instead of adding a second
                // one.
                GetAndroidNotificationManager().CreateNotificationChannel(channel);
            }
        }

        private Android.App.NotificationManager GetAndroidNotificationManager()
        {
            return (Android.App.NotificationManager)Application.Context.GetSystemService(AndroidApplication.NotificationService);
        }
    }
}
