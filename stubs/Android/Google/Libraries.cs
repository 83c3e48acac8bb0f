// Stand-in for the Android libraries SOLTALIX.App.Droid binds: AndroidX (AppCompat, Core, DocumentFile),
// Google Material (Snackbar, BottomSheet, BottomNavigation), Google Play services and Firebase
// (instance id, analytics), Play Core (in-app review), Xamarin.Android.Net's
// AndroidClientHandler (a real HttpClientHandler underneath) and Xamarin.ANRWatchDog.
using System;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    public enum NotificationPriority
    {
        Low = -1,
        Default = 0,
        High = 1,
    }
}

namespace AndroidX.AppCompat.App
{
    public class AppCompatActivity : Activity
    {
    }

    public static class AppCompatDelegate
    {
        public const int ModeNightNo = 1;
        public const int ModeNightYes = 2;

        public static int DefaultNightMode { get; set; }
    }

    public class AppCompatDialog : Dialog
    {
        public AppCompatDialog(Context context) : base(context)
        {
        }

        public AppCompatDialog(Context context, int theme) : base(context, theme)
        {
        }
    }

    public class AppCompatDialogFragment : Java.Lang.Object
    {
        public Activity Activity { get; internal set; }

        public Dialog Dialog { get; private set; }

        public virtual Dialog OnCreateDialog(Bundle savedInstanceState) => new AppCompatDialog(Activity);

        /// <summary>Creates the fragment's dialog and shows it over the activity.</summary>
        public void Show(Activity activity)
        {
            Activity = activity;
            Dialog = OnCreateDialog(null);
            Dialog.Show();
        }

        public virtual void Dismiss() => Dialog?.Dismiss();
    }
}

namespace AndroidX.Core.Content
{
    public static class FileProvider
    {
        /// <summary>
        /// Unlike AndroidX, which throws when the file lies outside the provider's configured
        /// paths, this stub builds a content URI for any file without checking.
        /// </summary>
        public static Android.Net.Uri GetUriForFile(Context context, string authority, Java.IO.File file)
        {
            return Android.Net.Uri.ForContent(authority, file.AbsolutePath);
        }
    }
}

namespace AndroidX.Core.App
{
    public class NotificationCompat
    {
        public const int BadgeIconNone = 0;

        public class Builder
        {
            private readonly Notification _notification = new Notification();

            public Builder(Context context, string channelId)
            {
            }

            public Builder SetContentTitle(string title)
            {
                _notification.Title = title;
                return this;
            }

            public Builder SetContentText(string text)
            {
                _notification.Text = text;
                return this;
            }

            /// <summary>
            /// These setters return the builder without storing anything, so the notification keeps
            /// only its title, text and content intent. Build also returns the same object on every
            /// call.
            /// </summary>
            public Builder SetOngoing(bool ongoing) => this;

            public Builder SetSmallIcon(int icon) => this;

            public Builder SetLargeIcon(Bitmap icon) => this;

            public Builder SetPriority(int priority) => this;

            public Builder SetBadgeIconType(int icon) => this;

            public Builder SetContentIntent(PendingIntent intent)
            {
                _notification.ContentIntent = intent;
                return this;
            }

            public Notification Build() => _notification;
        }
    }
}

namespace AndroidX.DocumentFile.Provider
{
    public class DocumentFile : Java.Lang.Object
    {
        private readonly string _path;

        private DocumentFile(string path)
        {
            _path = path;
            Name = System.IO.Path.GetFileName(path);
        }

        public string Name { get; }

        /// <summary>The size in bytes, 0 when the file does not exist.</summary>
        public long Length() => System.IO.File.Exists(_path) ? new System.IO.FileInfo(_path).Length : 0;

        public static DocumentFile FromSingleUri(Context context, Android.Net.Uri singleUri)
        {
            return new DocumentFile(singleUri.FilePath);
        }
    }
}

namespace Google.Android.Material.Snackbar
{
    public abstract class BaseTransientBottomBar : Java.Lang.Object
    {
        public const int LengthIndefinite = -2;
        public const int LengthShort = -1;
        public const int LengthLong = 0;
    }

    /// <summary>A message bar at the bottom of the screen, with an optional action.</summary>
    public class Snackbar : BaseTransientBottomBar
    {
        private Snackbar(Context context, string text, int duration)
        {
            Text = text;
            Duration = duration;
            View = new FrameLayout(context)
            {
                LayoutParameters = new FrameLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent),
            };
        }

        public View View { get; }

        public string Text { get; }

        public int Duration { get; }

        public string ActionText { get; private set; }

        public static Snackbar Make(View view, string text, int duration) => new Snackbar(view.Context, text, duration);

        public Snackbar SetAction(string text, Action<View> clickHandler)
        {
            ActionText = text;
            var button = new Button(View.Context) { Text = text };
            button.Click += (s, e) => clickHandler(View);
            ((ViewGroup)View).AddView(button);
            return this;
        }

        /// <summary>
        /// Ignored in this stub.
        /// </summary>
        public Snackbar SetActionTextColor(Color color) => this;

        /// <summary>
        /// Showing replaces whatever snackbar the device held before. Unlike Material, this stub
        /// never dismisses the bar when Duration runs out; it stays until Dismiss is called or
        /// another bar is shown.
        /// </summary>
        public void Show() => AndroidDevice.Snackbar = this;

        public void Dismiss()
        {
            if (AndroidDevice.Snackbar == this)
            {
                AndroidDevice.Snackbar = null;
            }
        }
    }
}

namespace Google.Android.Material.BottomSheet
{
    /// <summary>A dialog whose content sits in the frame with the id design_bottom_sheet.</summary>
    public class BottomSheetDialog : AndroidX.AppCompat.App.AppCompatDialog
    {
        public BottomSheetDialog(Context context) : base(context)
        {
        }

        public BottomSheetDialog(Context context, int theme) : base(context, theme)
        {
        }

        public new void SetContentView(View view)
        {
            var sheet = new FrameLayout(Context) { Id = AndroidDevice.GetIdentifier("design_bottom_sheet", "id") };
            sheet.AddView(view);
            base.SetContentView(sheet);
        }
    }

    public class BottomSheetBehavior : Java.Lang.Object
    {
        public const int StateExpanded = 3;
        public const int StateCollapsed = 4;

        public int State { get; set; } = StateCollapsed;

        /// <summary>
        /// Unlike Material, which returns the behavior attached to the view and throws when there
        /// is none, this stub returns a new unattached behavior on every call, starting collapsed.
        /// </summary>
        public static BottomSheetBehavior From(View view) => new BottomSheetBehavior();
    }
}

namespace Google.Android.Material.BottomNavigation
{
    public class BottomNavigationView : FrameLayout
    {
        private IOnNavigationItemReselectedListener _reselected;

        public BottomNavigationView(Context context) : base(context)
        {
        }

        public void SetOnNavigationItemReselectedListener(IOnNavigationItemReselectedListener listener) => _reselected = listener;

        internal void Reselect(IMenuItem item) => _reselected?.OnNavigationItemReselected(item);

        public interface IOnNavigationItemReselectedListener
        {
            void OnNavigationItemReselected(IMenuItem item);
        }
    }
}

namespace Android.Gms.Common
{
    public static class ConnectionResult
    {
        public const int Success = 0;
        public const int ServiceMissing = 1;
    }

    public class GoogleApiAvailability : Java.Lang.Object
    {
        public static GoogleApiAvailability Instance { get; } = new GoogleApiAvailability();

        /// <summary>
        /// Always reports Success in this stub, whatever the device has installed.
        /// </summary>
        public int IsGooglePlayServicesAvailable(Context context) => ConnectionResult.Success;
    }
}

namespace Android.Gms.Tasks
{
    /// <summary>A finished Play services task.</summary>
    public class Task : Java.Lang.Object
    {
        internal Task(Java.Lang.Object result)
        {
            Result = result;
        }

        public Java.Lang.Object Result { get; }

        /// <summary>
        /// Always true in this stub; tasks never fail.
        /// </summary>
        public bool IsSuccessful => true;
    }
}

namespace Android.Gms.Extensions
{
    public static class TasksExtensions
    {
        public static System.Threading.Tasks.Task<TResult> AsAsync<TResult>(this Android.Gms.Tasks.Task task) where TResult : class
        {
            return System.Threading.Tasks.Task.FromResult(task.Result as TResult);
        }
    }
}

namespace Firebase.Iid
{
    public interface IInstanceIdResult
    {
        string Id { get; }

        string Token { get; }
    }

    /// <summary>This install's Firebase id and push token, made once per device data folder.</summary>
    public class FirebaseInstanceId : Java.Lang.Object
    {
        public static FirebaseInstanceId Instance { get; } = new FirebaseInstanceId();

        public Android.Gms.Tasks.Task GetInstanceId()
        {
            var file = Path.Combine(AndroidDevice.DataDir, "firebase-token");
            if (!File.Exists(file))
            {
                File.WriteAllText(file, Guid.NewGuid().ToString("N"));
            }

            return new Android.Gms.Tasks.Task(new InstanceIdResult(File.ReadAllText(file)));
        }

        private class InstanceIdResult : Java.Lang.Object, IInstanceIdResult
        {
            public InstanceIdResult(string token)
            {
                Token = token;
            }

            public string Id => Token.Substring(0, 11);

            public string Token { get; }
        }
    }
}

namespace Firebase.Messaging
{
    public class FirebaseMessagingService : Java.Lang.Object
    {
    }
}

namespace Firebase.Analytics
{
    /// <summary>Analytics events go to the device's log.</summary>
    public class FirebaseAnalytics : Java.Lang.Object
    {
        public static FirebaseAnalytics GetInstance(Context context) => new FirebaseAnalytics();

        public void LogEvent(string name, Bundle parameters) => Android.Util.Log.Info("FirebaseAnalytics", "event " + name);

        public void SetUserId(string id) => Android.Util.Log.Info("FirebaseAnalytics", "user " + id);
    }
}

namespace Com.Google.Android.Play.Core.Tasks
{
    public interface IOnCompleteListener
    {
        void OnComplete(Task task);
    }

    /// <summary>A finished Play Core task; listeners run on the main loop.</summary>
    public class Task : Java.Lang.Object
    {
        private readonly Java.Lang.Object _result;

        internal Task(Java.Lang.Object result)
        {
            _result = result;
        }

        /// <summary>
        /// Always true in this stub, like the Play services task above.
        /// </summary>
        public bool IsSuccessful => true;

        public Java.Lang.Object GetResult(Java.Lang.Class type) => _result;

        public Task AddOnCompleteListener(IOnCompleteListener listener)
        {
            AndroidDevice.Loop.Post(() => listener.OnComplete(this));
            return this;
        }
    }
}

namespace Com.Google.Android.Play.Core.Review
{
    public class ReviewInfo : Java.Lang.Object
    {
    }

    public interface IReviewManager : IDisposable
    {
        Com.Google.Android.Play.Core.Tasks.Task RequestReviewFlow();

        Com.Google.Android.Play.Core.Tasks.Task LaunchReviewFlow(Activity activity, ReviewInfo reviewInfo);
    }

    public static class ReviewManagerFactory
    {
        public static IReviewManager Create(Context context) => new ReviewManager();

        /// <summary>The Play Store's review sheet; the device notes that it was shown.</summary>
        private class ReviewManager : Java.Lang.Object, IReviewManager
        {
            public Com.Google.Android.Play.Core.Tasks.Task RequestReviewFlow() => new Com.Google.Android.Play.Core.Tasks.Task(new ReviewInfo());

            public Com.Google.Android.Play.Core.Tasks.Task LaunchReviewFlow(Activity activity, ReviewInfo reviewInfo)
            {
                AndroidDevice.Message("Play Store: beoordelen");
                return new Com.Google.Android.Play.Core.Tasks.Task(null);
            }
        }
    }
}

namespace Xamarin.Android.Net
{
    /// <summary>
    /// The Android HTTP stack: a real HttpClientHandler; network failures surface as Java's
    /// socket and I/O exceptions, and the device counts requests in flight.
    /// </summary>
    public class AndroidClientHandler : HttpClientHandler
    {
        public TimeSpan ReadTimeout { get; set; } = TimeSpan.FromHours(24);

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            AndroidDevice.HttpStarted();
            using (var timeout = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken))
            {
                timeout.CancelAfter(ReadTimeout);
                try
                {
                    var response = await base.SendAsync(request, timeout.Token);
                    if (response.Content != null)
                    {
                        await response.Content.LoadIntoBufferAsync();
                    }

                    return response;
                }
                catch (OperationCanceledException) when (!cancellationToken.IsCancellationRequested)
                {
                    throw new Java.Net.SocketException("timeout");
                }
                catch (HttpRequestException ex)
                {
                    throw new Java.Net.SocketException(ex.Message);
                }
                catch (IOException ex)
                {
                    throw new Java.IO.IOException(ex.Message);
                }
                finally
                {
                    AndroidDevice.HttpEnded();
                }
            }
        }
    }
}

namespace Xamarin.ANRWatchDog
{
    public class ANRError : Java.Lang.Throwable
    {
        public ANRError(string message) : base(message)
        {
        }
    }

    public class ANRWatchDog : Java.Lang.Object
    {
        public interface IANRListener
        {
            void OnAppNotResponding(ANRError error);
        }
    }
}
