// Stand-in for Android.Runtime (Mono.Android) and for the phone's side of the OS: the main loop
// that runs all UI work in order, the activity stack, the dialogs and snackbar on screen, and
// the activity requests (file, gallery, camera pickers) waiting for an answer. stubs/Device
// drives this; it is not an Android API.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Stopwatch = System.Diagnostics.Stopwatch;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue | AttributeTargets.Property)]
    public class GeneratedEnumAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.All)]
    public class PreserveAttribute : Attribute
    {
        public bool AllMembers { get; set; }
    }

    /// <summary>
    /// The main thread: a SynchronizationContext whose posted work runs in order on one thread.
    /// </summary>
    public class MainLoop : SynchronizationContext
    {
        private readonly BlockingCollection<(SendOrPostCallback Callback, object State)> _queue = new BlockingCollection<(SendOrPostCallback, object)>();
        private readonly Stopwatch _clock = Stopwatch.StartNew();
        private readonly Thread _thread;
        private int _busy;
        private long _lastWork;

        /// <summary>Runs on the loop after each work item (the screen's page bookkeeping).</summary>
        public event Action AfterWork;

        /// <summary>An exception that escaped posted work; the loop goes on.</summary>
        public event Action<Exception> UnhandledException;

        public MainLoop()
        {
            _thread = new Thread(Run) { IsBackground = true, Name = "main" };
            _thread.Start();
        }

        public bool IsMainThread => Thread.CurrentThread == _thread;

        public override void Post(SendOrPostCallback d, object state)
        {
            Interlocked.Exchange(ref _lastWork, _clock.ElapsedMilliseconds);
            _queue.Add((d, state));
        }

        public override void Send(SendOrPostCallback d, object state)
        {
            if (IsMainThread)
            {
                d(state);
                return;
            }

            InvokeAsync(() => { d(state); return true; }).GetAwaiter().GetResult();
        }

        public override SynchronizationContext CreateCopy() => this;

        public void Post(Action action) => Post(_ => action(), null);

        public Task<T> InvokeAsync<T>(Func<T> func)
        {
            var tcs = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            Post(() =>
            {
                try
                {
                    tcs.SetResult(func());
                }
                catch (Exception ex)
                {
                    tcs.SetException(ex);
                }
            });
            return tcs.Task;
        }

        /// <summary>Nothing queued or running, and no work for at least the quiet period.</summary>
        public bool IsQuiet(TimeSpan quietPeriod)
        {
            return _queue.Count == 0 && Volatile.Read(ref _busy) == 0
                && _clock.ElapsedMilliseconds - Interlocked.Read(ref _lastWork) >= quietPeriod.TotalMilliseconds;
        }

        private void Run()
        {
            SetSynchronizationContext(this);
            foreach (var (callback, state) in _queue.GetConsumingEnumerable())
            {
                Volatile.Write(ref _busy, 1);
                try
                {
                    callback(state);
                    AfterWork?.Invoke();
                }
                catch (Exception ex)
                {
                    if (UnhandledException == null)
                    {
                        Console.Error.WriteLine(ex);
                    }

                    UnhandledException?.Invoke(ex);
                }
                finally
                {
                    Interlocked.Exchange(ref _lastWork, _clock.ElapsedMilliseconds);
                    Volatile.Write(ref _busy, 0);
                }
            }
        }
    }

    /// <summary>An activity started for a result that only the person at the phone can answer.</summary>
    public class ActivityRequest
    {
        public ActivityRequest(Activity caller, Intent intent, int requestCode)
        {
            Caller = caller;
            Intent = intent;
            RequestCode = requestCode;
        }

        public Activity Caller { get; }

        public Intent Intent { get; }

        public int RequestCode { get; }

        /// <summary>Takes the answer (whether the person gave a file) instead of the caller's OnActivityResult.</summary>
        public Action<bool> Answered { get; set; }

        /// <summary>"file", "gallery" or "camera".</summary>
        public string Kind => Intent.Action == Android.Provider.MediaStore.ActionImageCapture ? "camera"
            : (Intent.Type ?? string.Empty).StartsWith("image/") ? "gallery" : "file";
    }

    /// <summary>
    /// The phone: its loop, folders, the running activities and what is on the screen.
    /// </summary>
    public static class AndroidDevice
    {
        private static readonly object Gate = new object();
        private static int _httpInFlight;

        public static MainLoop Loop { get; private set; }

        /// <summary>The app's private data folder ($SOLTALIX_DATA_DIR).</summary>
        public static string DataDir { get; private set; }

        /// <summary>The app's Assets folder (AssetManager serves it).</summary>
        public static string AssetsDir { get; set; }

        /// <summary>The app's Resources folder (layouts are inflated from it).</summary>
        public static string ResourcesDir { get; set; }

        /// <summary>The app's generated Resource class (ids by name and back).</summary>
        public static Type ResourceClass { get; set; }

        public static Application Application { get; internal set; }

        public static List<Activity> Activities { get; } = new List<Activity>();

        public static List<Dialog> Dialogs { get; } = new List<Dialog>();

        public static Google.Android.Material.Snackbar.Snackbar Snackbar { get; internal set; }

        public static ActivityRequest PendingRequest { get; internal set; }

        /// <summary>Shown notifications by id (title).</summary>
        public static Dictionary<int, string> Notifications { get; } = new Dictionary<int, string>();

        /// <summary>One-off messages the screen shows once (toasts, print jobs, opened links).</summary>
        public static ConcurrentQueue<string> Messages { get; } = new ConcurrentQueue<string>();

        public static Activity TopActivity
        {
            get
            {
                lock (Gate)
                {
                    return Activities.LastOrDefault(a => !a.IsFinishing);
                }
            }
        }

        public static bool HttpIdle => Volatile.Read(ref _httpInFlight) == 0;

        public static void Start(string dataDir)
        {
            DataDir = dataDir;
            // The phone's locale: a Dutch phone. Android's culture data gives "F" two decimals (ICU's gives three).
            var dutch = new System.Globalization.CultureInfo("nl-NL");
            dutch.NumberFormat.NumberDecimalDigits = 2;
            System.Globalization.CultureInfo.DefaultThreadCurrentCulture = dutch;
            System.Globalization.CultureInfo.DefaultThreadCurrentUICulture = System.Globalization.CultureInfo.DefaultThreadCurrentCulture;
            Loop = new MainLoop();
            Activities.Clear();
            Dialogs.Clear();
            Notifications.Clear();
            Messages.Clear();
            Snackbar = null;
            PendingRequest = null;
            Application = null;
            Java.Security.KeyStore.Keys.Clear();
        }

        public static void Message(string text) => Messages.Enqueue(text);

        internal static void HttpStarted() => Interlocked.Increment(ref _httpInFlight);

        internal static void HttpEnded() => Interlocked.Decrement(ref _httpInFlight);

        /// <summary>Creates the Application class and runs its OnCreate, as the OS does at launch.</summary>
        public static void CreateApplication(Type applicationType)
        {
            var app = (Application)Activator.CreateInstance(applicationType, IntPtr.Zero, JniHandleOwnership.DoNotTransfer);
            Application = app;
            app.OnCreate();
        }

        /// <summary>
        /// Starts an activity as Android does: after the caller's current work, the activity is
        /// created, then OnCreate, OnStart, OnResume; an intent no activity of the app handles
        /// (a picker) waits for the person's answer.
        /// </summary>
        public static void StartActivity(Activity caller, Intent intent, int requestCode = -1)
        {
            if (intent.ComponentType == null && (requestCode < 0 || PendingRequest != null))
            {
                throw new ActivityNotFoundException("No activity found to handle " + intent);
            }

            Loop.Post(() => Launch(caller, intent, requestCode));
        }

        private static void Launch(Activity caller, Intent intent, int requestCode)
        {
            if (intent.ComponentType == null)
            {
                PendingRequest = new ActivityRequest(caller, intent.ChooserTarget ?? intent, requestCode);
                return;
            }

            var existing = Activities.FirstOrDefault(a => a.GetType() == intent.ComponentType && !a.IsFinishing);
            if (existing != null && IsSingleTask(intent.ComponentType))
            {
                existing.Intent = intent;
                existing.OnNewIntentInternal(intent);
                return;
            }

            var pausing = TopActivity;
            pausing?.PauseInternal();
            var activity = (Activity)Activator.CreateInstance(intent.ComponentType);
            activity.Intent = intent;
            lock (Gate)
            {
                Activities.Add(activity);
            }

            activity.CreateInternal();
            pausing?.StopInternal();
        }

        /// <summary>
        /// Opens the camera picker for a part of the device that takes the photo itself (a camera
        /// view); done gets whether a photo was written to outputPath.
        /// </summary>
        public static void TakePhoto(string outputPath, Action<bool> done)
        {
            var intent = new Intent(Android.Provider.MediaStore.ActionImageCapture);
            intent.PutExtra(Android.Provider.MediaStore.ExtraOutput, Android.Net.Uri.FromFile(new Java.IO.File(outputPath)));
            Loop.Post(() => PendingRequest = new ActivityRequest(TopActivity, intent, -1) { Answered = done });
        }

        /// <summary>Answers the open picker with a file of this machine, or cancels it (null).</summary>
        public static void AnswerRequest(string path)
        {
            var request = PendingRequest ?? throw new InvalidOperationException("No picker is open.");
            PendingRequest = null;
            var result = Result.Canceled;
            Intent data = null;
            if (path != null)
            {
                result = Result.Ok;
                if (request.Kind == "camera")
                {
                    var output = request.Intent.GetParcelableExtra(Android.Provider.MediaStore.ExtraOutput) as Android.Net.Uri;
                    System.IO.File.Copy(path, output.FilePath, true);
                }
                else
                {
                    data = new Intent();
                    data.SetData(Android.Net.Uri.FromFile(new Java.IO.File(path)));
                }
            }

            if (request.Answered != null)
            {
                request.Answered(result == Result.Ok);
                return;
            }

            request.Caller.ActivityResultInternal(request.RequestCode, result, data);
        }

        internal static void Finished(Activity activity)
        {
            lock (Gate)
            {
                Activities.Remove(activity);
            }

            TopActivity?.RestartInternal();
        }

        private static bool IsSingleTask(Type type)
        {
            var attribute = (ActivityAttribute)Attribute.GetCustomAttribute(type, typeof(ActivityAttribute));
            return attribute != null && attribute.LaunchMode != Android.Content.PM.LaunchMode.Standard;
        }

        /// <summary>The resource id with this type and name in the app's Resource class, or 0.</summary>
        public static int GetIdentifier(string name, string type)
        {
            var nested = ResourceClass?.GetNestedTypes().FirstOrDefault(t => string.Equals(t.Name, type, StringComparison.OrdinalIgnoreCase));
            var field = nested?.GetFields().FirstOrDefault(f => string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase));
            return field == null ? 0 : (int)field.GetValue(null);
        }

        /// <summary>The name of a resource id in the app's Resource class (its file or id name).</summary>
        public static string GetResourceName(int id)
        {
            return ResourceClass?.GetNestedTypes().SelectMany(t => t.GetFields())
                .FirstOrDefault(f => f.FieldType == typeof(int) && (int)f.GetValue(null) == id)?.Name;
        }
    }

    public enum JniHandleOwnership
    {
        DoNotTransfer = 0,
        TransferLocalRef = 1,
        TransferGlobalRef = 2,
    }
}
