// Stand-in for Android.Content, Android.Content.PM, Android.Content.Res, Android.OS and
// Android.Net (Mono.Android): contexts with the app's folders, assets and resources, intents,
// the content resolver that opens picked files, and the OS facts SOLTALIX.App.Droid reads.
using System;
using System.Collections.Generic;
using System.IO;
using Android.App;
using Android.Runtime;

namespace Android.Content
{
    public class Context : Java.Lang.Object
    {
        public const string PrintService = "print";
        public const string NotificationService = "notification";

        public virtual Res.AssetManager Assets => new Res.AssetManager();

        public virtual Res.Resources Resources => new Res.Resources();

        public virtual ContentResolver ContentResolver => new ContentResolver();

        public virtual Context ApplicationContext => Application.Context;

        /// <summary>
        /// PackageName is a fixed string in this stub, whereas Android returns the package name
        /// from the app's manifest.
        /// </summary>
        public virtual string PackageName => "zaldelix.nl";

        public virtual Java.IO.File FilesDir => Folder(Path.Combine(AndroidDevice.DataDir, "files"));

        public virtual Java.IO.File CacheDir => Folder(Path.Combine(AndroidDevice.DataDir, "cache"));

        public virtual Java.IO.File GetExternalFilesDir(string type)
        {
            return Folder(Path.Combine(AndroidDevice.DataDir, "external", type ?? string.Empty));
        }

        public virtual Java.Lang.Object GetSystemService(string name)
        {
            switch (name)
            {
                case PrintService:
                    return new Print.PrintManager();
                case NotificationService:
                    return new NotificationManager();
                // Any other service name gives null in this stub, while Android returns a manager
                // for each system service it defines, and returns the same service object again
                // rather than a new one per call.
                default:
                    return null;
            }
        }

        public virtual void StartActivity(Intent intent) => AndroidDevice.StartActivity(AndroidDevice.TopActivity, intent);

        private static Java.IO.File Folder(string path)
        {
            Directory.CreateDirectory(path);
            return new Java.IO.File(path);
        }
    }

    public class ContextWrapper : Context
    {
    }

    public interface IDialogInterface
    {
        void Dismiss();

        void Cancel();
    }

    public class ActivityNotFoundException : Java.Lang.RuntimeException
    {
        public ActivityNotFoundException(string message) : base(message)
        {
        }
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionGetContent = "android.intent.action.GET_CONTENT";
        public const string ActionChooser = "android.intent.action.CHOOSER";
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionMain = "android.intent.action.MAIN";

        private readonly Dictionary<string, object> _extras = new Dictionary<string, object>();

        public Intent()
        {
        }

        public Intent(string action)
        {
            Action = action;
        }

        public Intent(Context packageContext, Type type)
        {
            ComponentType = type;
        }

        public string Action { get; set; }

        public string Type { get; set; }

        public Android.Net.Uri Data { get; set; }

        public ClipData ClipData { get; set; }

        /// <summary>The activity class this intent names (explicit intent).</summary>
        public Type ComponentType { get; private set; }

        /// <summary>For a chooser: the intent it lets the user answer.</summary>
        internal Intent ChooserTarget { get; private set; }

        public static Intent CreateChooser(Intent target, string title)
        {
            // Android stores the target and title as the chooser's extras, so GetParcelableExtra
            // can read them back; this stub keeps them in properties instead, and the extras stay
            // empty.
            return new Intent(ActionChooser) { ChooserTarget = target, Title = title };
        }

        internal string Title { get; private set; }

        public Intent SetType(string type)
        {
            Type = type;
            return this;
        }

        public Intent SetAction(string action)
        {
            Action = action;
            return this;
        }

        public Intent SetData(Android.Net.Uri data)
        {
            Data = data;
            return this;
        }

        public Intent SetClass(Context packageContext, Type type)
        {
            ComponentType = type;
            return this;
        }

        public Intent PutExtra(string name, Java.Lang.Object value)
        {
            _extras[name] = value;
            return this;
        }

        public Intent PutExtra(string name, string value)
        {
            _extras[name] = value;
            return this;
        }

        public Java.Lang.Object GetParcelableExtra(string name) => _extras.TryGetValue(name, out var value) ? value as Java.Lang.Object : null;

        public string GetStringExtra(string name) => _extras.TryGetValue(name, out var value) ? value as string : null;

        public override string ToString() => $"Intent {{ act={Action} typ={Type} }}";
    }

    public class ClipData : Java.Lang.Object
    {
        private readonly List<Item> _items = new List<Item>();

        public ClipData(Android.Net.Uri uri)
        {
            _items.Add(new Item(uri));
        }

        public int ItemCount => _items.Count;

        public Item GetItemAt(int index) => _items[index];

        public class Item : Java.Lang.Object
        {
            public Item(Android.Net.Uri uri)
            {
                Uri = uri;
            }

            public Android.Net.Uri Uri { get; }
        }
    }

    /// <summary>Opens content and file URIs; here every URI names a file of this machine.</summary>
    public class ContentResolver : Java.Lang.Object
    {
        public Stream OpenInputStream(Android.Net.Uri uri)
        {
            if (!File.Exists(uri.FilePath))
            {
                throw new Java.IO.FileNotFoundException(uri.FilePath);
            }

            return File.OpenRead(uri.FilePath);
        }

        /// <summary>
        /// This stub gives null for every URI; on Android a content URI gets its MIME type from its
        /// provider.
        /// </summary>
        public string GetType(Android.Net.Uri uri) => null;
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges
    {
        Orientation = 128,
        ScreenSize = 1024,
        UiMode = 512,
        SmallestScreenSize = 2048,
    }

    public enum LaunchMode
    {
        Standard = 0,
        SingleTop = 1,
        SingleTask = 2,
        SingleInstance = 3,
    }

    public enum ScreenOrientation
    {
        Unspecified = -1,
        Landscape = 0,
        Portrait = 1,
        Sensor = 4,
    }

    public enum Permission
    {
        Denied = -1,
        Granted = 0,
    }
}

namespace Android.Content.Res
{
    /// <summary>Serves the app's Assets folder.</summary>
    public class AssetManager : Java.Lang.Object
    {
        public Stream Open(string fileName)
        {
            var path = Path.Combine(AndroidDevice.AssetsDir ?? string.Empty, fileName);
            if (!File.Exists(path))
            {
                throw new Java.IO.FileNotFoundException(fileName);
            }

            return File.OpenRead(path);
        }

        public string[] List(string path)
        {
            var folder = Path.Combine(AndroidDevice.AssetsDir ?? string.Empty, path);
            return Directory.Exists(folder) ? Array.ConvertAll(Directory.GetFileSystemEntries(folder), Path.GetFileName) : Array.Empty<string>();
        }
    }

    public class Resources : Java.Lang.Object
    {
        public Util.DisplayMetrics DisplayMetrics { get; } = new Util.DisplayMetrics();

        /// <summary>
        /// defPackage is ignored: only the app's own Resource class is searched, so a framework
        /// name with the android package gives 0 here, while Android finds it.
        /// </summary>
        public int GetIdentifier(string name, string defType, string defPackage) => AndroidDevice.GetIdentifier(name, defType);

        public class NotFoundException : Java.Lang.RuntimeException
        {
            public NotFoundException(string message) : base(message)
            {
            }
        }

        /// <summary>The file of a drawable resource in the app's Resources folder.</summary>
        internal static string DrawablePath(int id)
        {
            var name = AndroidDevice.GetResourceName(id);
            return name == null ? null : Path.Combine(AndroidDevice.ResourcesDir ?? string.Empty, "drawable", name + ".png");
        }
    }
}

namespace Android.OS
{
    public class Bundle : Java.Lang.Object
    {
        private readonly Dictionary<string, string> _strings = new Dictionary<string, string>();

        public void PutString(string key, string value) => _strings[key] = value;

        public string GetString(string key) => _strings.TryGetValue(key, out var value) ? value : null;
    }

    public enum BuildVersionCodes
    {
        M = 23,
        N = 24,
        O = 26,
        P = 28,
        Q = 29,
        R = 30,
    }

    public static class Build
    {
        public static class VERSION
        {
            /// <summary>The device plays Android 11.</summary>
            public static BuildVersionCodes SdkInt => BuildVersionCodes.R;
        }
    }

    public static class Environment
    {
        public const string DirectoryDocuments = "Documents";
        public const string DirectoryPictures = "Pictures";
        public const string DirectoryDownloads = "Download";
    }

    public class CancellationSignal : Java.Lang.Object
    {
        public bool IsCanceled { get; private set; }

        public void Cancel() => IsCanceled = true;
    }

    public class ParcelFileDescriptor : Java.Lang.Object
    {
        public ParcelFileDescriptor(string path)
        {
            FileDescriptor = new Java.IO.FileDescriptor(path);
        }

        public Java.IO.FileDescriptor FileDescriptor { get; }
    }
}

namespace Android.Net
{
    /// <summary>A content or file URI; here it always names a file of this machine.</summary>
    public class Uri : Java.Lang.Object
    {
        private readonly string _text;

        private Uri(string text, string filePath)
        {
            _text = text;
            FilePath = filePath;
        }

        public string Path => FilePath;

        /// <summary>The file this URI stands for.</summary>
        public string FilePath { get; }

        public static Uri FromFile(Java.IO.File file) => new Uri("file://" + file.AbsolutePath, file.AbsolutePath);

        public static Uri Parse(string uriString)
        {
            var path = uriString.StartsWith("file://") ? uriString.Substring(7) : null;
            return new Uri(uriString, path);
        }

        internal static Uri ForContent(string authority, string filePath) => new Uri("content://" + authority + filePath, filePath);

        public override string ToString() => _text;
    }
}
