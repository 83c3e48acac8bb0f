// Stand-in for Android.App (Mono.Android): Application, Activity and its life cycle, dialogs,
// notifications and pending intents, as SOLTALIX.App.Droid uses them. Activities and dialogs live on the
// device (Android.Runtime.AndroidDevice), which shows them as text.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    public enum Result
    {
        Canceled = 0,
        Ok = -1,
        FirstUser = 1,
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Name { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
        public LaunchMode LaunchMode { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ApplicationAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool Debuggable { get; set; }
    }

    public class Application : ContextWrapper
    {
        private static readonly List<IActivityLifecycleCallbacks> Callbacks = new List<IActivityLifecycleCallbacks>();

        public Application()
        {
        }

        public Application(IntPtr javaReference, JniHandleOwnership transfer)
        {
        }

        /// <summary>The application context.</summary>
        public static Context Context => (Context)AndroidDevice.Application ?? new ContextWrapper();

        public virtual void OnCreate()
        {
        }

        public void RegisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback) => Callbacks.Add(callback);

        public void UnregisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback) => Callbacks.Remove(callback);

        internal static void Notify(Action<Application.IActivityLifecycleCallbacks> call) => Callbacks.ToList().ForEach(call);

        public interface IActivityLifecycleCallbacks
        {
            void OnActivityCreated(Activity activity, Bundle savedInstanceState);
            void OnActivityDestroyed(Activity activity);
            void OnActivityPaused(Activity activity);
            void OnActivityResumed(Activity activity);
            void OnActivitySaveInstanceState(Activity activity, Bundle outState);
            void OnActivityStarted(Activity activity);
            void OnActivityStopped(Activity activity);
        }
    }

    public class Activity : ContextWrapper
    {
        private Window _window;
        private bool _started;
        private bool _resumed;

        public Intent Intent { get; set; }

        public bool IsFinishing { get; private set; }

        public ScreenOrientation RequestedOrientation { get; set; }

        public Window Window => _window ??= new Window(this);

        public virtual Application Application => AndroidDevice.Application;

        public void RunOnUiThread(Action action)
        {
            if (AndroidDevice.Loop.IsMainThread)
            {
                action();
            }
            else
            {
                AndroidDevice.Loop.Post(action);
            }
        }

        public override void StartActivity(Intent intent) => AndroidDevice.StartActivity(this, intent);

        public virtual void StartActivityForResult(Intent intent, int requestCode) => AndroidDevice.StartActivity(this, intent, requestCode);

        /// <summary>
        /// Unlike Android, where finish() only schedules the teardown, this stub runs OnPause,
        /// OnStop and OnDestroy at once inside the call. It also sends OnActivityDestroyed to the
        /// lifecycle callbacks itself, even when an override of OnDestroy skips the base call.
        /// </summary>
        public virtual void Finish()
        {
            if (IsFinishing)
            {
                return;
            }

            IsFinishing = true;
            PauseInternal();
            StopInternal();
            OnDestroy();
            Application.Notify(c => c.OnActivityDestroyed(this));
            AndroidDevice.Finished(this);
        }

        public virtual void OnBackPressed() => Finish();

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
        }

        public virtual void SetContentView(View view)
        {
            Window.DecorView.RemoveAllViews();
            Window.DecorView.AddView(view);
        }

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
            Application.Notify(c => c.OnActivityCreated(this, savedInstanceState));
        }

        protected virtual void OnStart() => Application.Notify(c => c.OnActivityStarted(this));

        protected virtual void OnRestart()
        {
        }

        protected virtual void OnResume() => Application.Notify(c => c.OnActivityResumed(this));

        protected virtual void OnPause() => Application.Notify(c => c.OnActivityPaused(this));

        protected virtual void OnStop() => Application.Notify(c => c.OnActivityStopped(this));

        protected virtual void OnDestroy()
        {
        }

        protected virtual void OnNewIntent(Intent intent)
        {
        }

        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
        }

        internal void CreateInternal()
        {
            OnCreate(null);
            if (!IsFinishing)
            {
                StartInternal();
            }
        }

        internal void PauseInternal()
        {
            if (_resumed)
            {
                _resumed = false;
                OnPause();
            }
        }

        internal void StopInternal()
        {
            if (_started)
            {
                _started = false;
                OnStop();
            }
        }

        internal void RestartInternal()
        {
            if (!_started)
            {
                OnRestart();
                StartInternal();
            }
        }

        private void StartInternal()
        {
            _started = _resumed = true;
            OnStart();
            OnResume();
        }

        internal void OnNewIntentInternal(Intent intent)
        {
            OnPause();
            OnNewIntent(intent);
            OnResume();
        }

        internal void ActivityResultInternal(int requestCode, Result resultCode, Intent data)
        {
            OnActivityResult(requestCode, resultCode, data);
        }
    }

    public class Dialog : Java.Lang.Object, IDialogInterface
    {
        private Window _window;
        private bool _cancelable = true;

        public Dialog(Context context) : this(context, 0)
        {
        }

        public Dialog(Context context, int themeResId)
        {
            Context = context;
            ThemeResId = themeResId;
        }

        public event EventHandler ShowEvent;

        public event EventHandler DismissEvent;

        public event EventHandler CancelEvent;

        public Context Context { get; }

        public int ThemeResId { get; }

        public Window Window => _window ??= new Window(Context);

        public bool IsShowing { get; private set; }

        public bool CanceledOnTouchOutside { get; private set; }

        public void SetContentView(int layoutResId) => SetContentView(LayoutInflater.Inflate(Context, layoutResId));

        public void SetContentView(View view)
        {
            Window.DecorView.RemoveAllViews();
            Window.DecorView.AddView(view);
        }

        public View FindViewById(int id) => Window.DecorView.FindViewById(id);

        public T FindViewById<T>(int id) where T : View => Window.DecorView.FindViewById<T>(id);

        public void SetCanceledOnTouchOutside(bool cancel) => CanceledOnTouchOutside = cancel;

        public void SetCancelable(bool flag) => _cancelable = flag;

        public virtual void Show()
        {
            if (IsShowing)
            {
                return;
            }

            // OnCreate runs on every Show here, so a dialog shown again after Dismiss rebuilds its
            // content. Android's Dialog calls onCreate only on the first show.
            OnCreate(null);
            IsShowing = true;
            AndroidDevice.Dialogs.Add(this);
            ShowEvent?.Invoke(this, EventArgs.Empty);
        }

        public virtual void Dismiss()
        {
            if (!IsShowing)
            {
                return;
            }

            IsShowing = false;
            AndroidDevice.Dialogs.Remove(this);
            DismissEvent?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Back or a tap outside: dismisses a cancelable dialog.</summary>
        public virtual void Cancel()
        {
            if (_cancelable)
            {
                CancelEvent?.Invoke(this, EventArgs.Empty);
                Dismiss();
            }
        }

        public void Hide() => Dismiss();

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        /// <summary>
        /// Disposing a showing dialog dismisses it in this stub. The Java.Lang.Object Dispose of
        /// Xamarin.Android only releases the Java handle.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && IsShowing)
            {
                Dismiss();
            }
        }
    }

    /// <summary>A dialog with a title, message, list items, a custom view and up to three buttons.</summary>
    public class AlertDialog : Dialog
    {
        private readonly Builder _builder;
        private View _view;

        public AlertDialog(Context context) : this(context, new Builder(context))
        {
        }

        private AlertDialog(Context context, Builder builder) : base(context, builder.Theme)
        {
            _builder = builder;
        }

        internal Builder DialogBuilder => _builder;

        public void SetView(View view) => _view = view;

        public void SetTitle(string title) => _builder.SetTitle(title);

        public void SetMessage(string message) => _builder.SetMessage(message);

        protected override void OnCreate(Bundle savedInstanceState)
        {
            var content = new LinearLayout(Context);
            if (_builder.Title != null)
            {
                content.AddView(new TextView(Context) { Text = _builder.Title, IsTitle = true });
            }

            if (_builder.Message != null)
            {
                content.AddView(new TextView(Context) { Text = _builder.Message });
            }

            for (var i = 0; i < (_builder.Items?.Length ?? 0); i++)
            {
                var which = i;
                var item = new Button(Context) { Text = _builder.Items[i] };
                item.Click += (s, e) =>
                {
                    Dismiss();
                    _builder.ItemsHandler?.Invoke(this, new DialogClickEventArgs(which));
                };
                content.AddView(item);
            }

            if ((_view ?? _builder.View) != null)
            {
                content.AddView(_view ?? _builder.View);
            }

            AddButton(content, _builder.Negative, -2);
            AddButton(content, _builder.Neutral, -3);
            AddButton(content, _builder.Positive, -1);
            SetCancelable(_builder.Cancelable);
            SetContentView(content);
        }

        public override void Cancel()
        {
            base.Cancel();
            if (!IsShowing)
            {
                _builder.CancelHandler?.Invoke(this, EventArgs.Empty);
            }
        }

        private void AddButton(LinearLayout content, (string Text, EventHandler<DialogClickEventArgs> Handler)? button, int which)
        {
            if (button == null)
            {
                return;
            }

            var view = new Button(Context) { Text = button.Value.Text };
            view.Click += (s, e) =>
            {
                Dismiss();
                button.Value.Handler?.Invoke(this, new DialogClickEventArgs(which));
            };
            content.AddView(view);
        }

        public class Builder
        {
            private readonly Context _context;

            public Builder(Context context) : this(context, 0)
            {
            }

            public Builder(Context context, int theme)
            {
                _context = context;
                Theme = theme;
            }

            internal int Theme { get; }
            internal string Title { get; private set; }
            internal string Message { get; private set; }
            internal View View { get; private set; }
            internal string[] Items { get; private set; }
            internal EventHandler<DialogClickEventArgs> ItemsHandler { get; private set; }
            internal (string, EventHandler<DialogClickEventArgs>)? Positive { get; private set; }
            internal (string, EventHandler<DialogClickEventArgs>)? Negative { get; private set; }
            internal (string, EventHandler<DialogClickEventArgs>)? Neutral { get; private set; }
            internal EventHandler CancelHandler { get; private set; }
            internal bool Cancelable { get; private set; } = true;

            public Builder SetTitle(string title) { Title = title; return this; }
            public Builder SetMessage(string message) { Message = message; return this; }
            public Builder SetView(View view) { View = view; return this; }
            public Builder SetCancelable(bool cancelable) { Cancelable = cancelable; return this; }
            public Builder SetItems(string[] items, EventHandler<DialogClickEventArgs> handler) { Items = items; ItemsHandler = handler; return this; }
            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) { Positive = (text, handler); return this; }
            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) { Negative = (text, handler); return this; }
            public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler) { Neutral = (text, handler); return this; }
            public Builder SetOnCancelListener(EventHandler handler) { CancelHandler = handler; return this; }

            public AlertDialog Create() => new AlertDialog(_context, this);

            public AlertDialog Show()
            {
                var dialog = Create();
                dialog.Show();
                return dialog;
            }
        }
    }

    /// <summary>A time dialog: an HH:mm field and OK.</summary>
    public class TimePickerDialog : AlertDialog
    {
        public TimePickerDialog(Context context, EventHandler<TimeSetEventArgs> callBack, int hourOfDay, int minute, bool is24HourView) : base(context)
        {
            var field = new EditText(context) { Text = $"{hourOfDay:00}:{minute:00}", Hint = "HH:mm" };
            SetView(field);
            // The Annuleren button has no handler here, so it only dismisses: no CancelEvent and
            // no cancel listener fire. Android's TimePickerDialog cancels the dialog on its
            // negative button. This stub also ignores is24HourView and uses fixed Dutch labels.
            DialogBuilder.SetNegativeButton("Annuleren", null).SetPositiveButton("OK", (s, e) =>
            {
                var time = TimeSpan.Parse(field.Text);
                callBack?.Invoke(this, new TimeSetEventArgs(time.Hours, time.Minutes));
            });
        }

        public class TimeSetEventArgs : EventArgs
        {
            public TimeSetEventArgs(int hourOfDay, int minute)
            {
                HourOfDay = hourOfDay;
                Minute = minute;
            }

            public int HourOfDay { get; }

            public int Minute { get; }
        }
    }

    /// <summary>A date dialog: the device types the date into its date field; Annuleren cancels it.</summary>
    public class DatePickerDialog : AlertDialog
    {
        public DatePickerDialog(Context context, EventHandler<DateSetEventArgs> callBack, int year, int monthOfYear, int dayOfMonth) : base(context)
        {
            var picker = new Android.Widget.DatePicker(context) { DateTime = new DateTime(year, monthOfYear + 1, dayOfMonth) };
            SetView(picker);
            DialogBuilder.SetNegativeButton("Annuleren", (s, e) => Cancel()).SetPositiveButton("OK", (s, e) =>
                callBack?.Invoke(this, new DateSetEventArgs(picker.DateTime.Date)));
        }

        public class DateSetEventArgs : EventArgs
        {
            public DateSetEventArgs(DateTime date)
            {
                Date = date;
            }

            public DateTime Date { get; }
        }
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which)
        {
            Which = which;
        }

        public int Which { get; }
    }

    [Flags]
    public enum PendingIntentFlags
    {
        UpdateCurrent = 134217728,
        Immutable = 67108864,
    }

    public class PendingIntent : Java.Lang.Object
    {
        private PendingIntent(Intent intent)
        {
            Intent = intent;
        }

        internal Intent Intent { get; }

        /// <summary>
        /// The context, requestCode and flags are ignored, and each call wraps the intent in a new
        /// object. Android uses requestCode and the flags to match and update an existing pending
        /// intent.
        /// </summary>
        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent(intent);
    }

    public enum NotificationImportance
    {
        None = 0,
        Min = 1,
        Low = 2,
        Default = 3,
        High = 4,
    }

    public class NotificationChannel : Java.Lang.Object
    {
        /// <summary>
        /// The name is dropped in this stub; Android's NotificationChannel keeps it as the
        /// channel's user-visible name.
        /// </summary>
        public NotificationChannel(string id, Java.Lang.ICharSequence name, NotificationImportance importance)
        {
            Id = id;
            Importance = importance;
        }

        public string Id { get; }

        public string Description { get; set; }

        public NotificationImportance Importance { get; set; }
    }

    public class Notification : Java.Lang.Object
    {
        internal string Title { get; set; }

        internal string Text { get; set; }

        internal PendingIntent ContentIntent { get; set; }
    }

    /// <summary>Shows notifications in the device's status bar (its screen header).</summary>
    public class NotificationManager : Java.Lang.Object
    {
        /// <summary>
        /// This stub registers nothing, unlike Android, which creates the channel on Android 8 and
        /// later. The channel's importance and description therefore have no effect here.
        /// </summary>
        public void CreateNotificationChannel(NotificationChannel channel)
        {
        }

        public void Notify(int id, Notification notification)
        {
            lock (AndroidDevice.Notifications)
            {
                // Only the title and text are kept, joined as "title: text", or the bare title
                // when the text is null. A later Notify with the same id replaces the entry, as on
                // Android, but any other content of the notification is not kept.
                AndroidDevice.Notifications[id] = notification.Text == null ? notification.Title : notification.Title + ": " + notification.Text;
            }
        }

        public void Cancel(int id)
        {
            lock (AndroidDevice.Notifications)
            {
                AndroidDevice.Notifications.Remove(id);
            }
        }
    }
}
