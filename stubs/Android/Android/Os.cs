// Stand-in for Android.Print, Android.Provider, Android.Security.Keystore, Android.Util,
// Android.Text and the framework's Android.Resource constants (Mono.Android).
using System;
using System.IO;
using Android.OS;
using Android.Runtime;

namespace Android
{
    /// <summary>The framework's own resource ids (android.R).</summary>
    public static class Resource
    {
        public static class Id
        {
            public const int Content = 16908290;
        }

        public static class Color
        {
            public const int Transparent = 17170445;
        }
    }
}

namespace Android.Print
{
    public enum PrintContentType
    {
        Document = 0,
        Photo = 1,
    }

    public class PrintAttributes : Java.Lang.Object
    {
    }

    public class PageRange : Java.Lang.Object
    {
        public static readonly PageRange AllPages = new PageRange();
    }

    public class PrintDocumentInfo : Java.Lang.Object
    {
        private PrintDocumentInfo(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public class Builder
        {
            private readonly string _name;

            public Builder(string name)
            {
                _name = name;
            }

            public Builder SetContentType(PrintContentType type) => this;

            public PrintDocumentInfo Build() => new PrintDocumentInfo(_name);
        }
    }

    public abstract class PrintDocumentAdapter : Java.Lang.Object
    {
        public abstract void OnLayout(PrintAttributes oldAttributes, PrintAttributes newAttributes, CancellationSignal cancellationSignal, LayoutResultCallback callback, Bundle extras);

        public abstract void OnWrite(PageRange[] pages, ParcelFileDescriptor destination, CancellationSignal cancellationSignal, WriteResultCallback callback);

        public class LayoutResultCallback : Java.Lang.Object
        {
            internal bool Finished { get; private set; }

            public virtual void OnLayoutFinished(PrintDocumentInfo info, bool changed) => Finished = true;

            public virtual void OnLayoutCancelled()
            {
            }
        }

        public class WriteResultCallback : Java.Lang.Object
        {
            internal bool Finished { get; private set; }

            public virtual void OnWriteFinished(PageRange[] pages) => Finished = true;

            public virtual void OnWriteFailed(string error)
            {
            }
        }
    }

    /// <summary>The system print dialog: the job is written to print/NAME.pdf in the data folder.</summary>
    public class PrintManager : Java.Lang.Object
    {
        public void Print(string printJobName, PrintDocumentAdapter documentAdapter, PrintAttributes attributes)
        {
            // Instead of opening the system print dialog and handing back a print job, this stub
            // lays out and writes the whole job at once on the main loop, and does not check
            // whether OnLayout finished before writing.
            AndroidDevice.Loop.Post(() =>
            {
                var layout = new PrintDocumentAdapter.LayoutResultCallback();
                documentAdapter.OnLayout(null, attributes, new CancellationSignal(), layout, null);
                var folder = Path.Combine(AndroidDevice.DataDir, "print");
                Directory.CreateDirectory(folder);
                var path = Path.Combine(folder, printJobName + ".pdf");
                var write = new PrintDocumentAdapter.WriteResultCallback();
                documentAdapter.OnWrite(new[] { PageRange.AllPages }, new ParcelFileDescriptor(path), new CancellationSignal(), write);
                AndroidDevice.Message(write.Finished ? $"Afgedrukt: {printJobName} ({path})" : $"Afdrukken mislukt: {printJobName}");
            });
        }
    }
}

namespace Android.Provider
{
    public static class MediaStore
    {
        public const string ActionImageCapture = "android.media.action.IMAGE_CAPTURE";
        public const string ExtraOutput = "output";
    }
}

namespace Android.Security.Keystore
{
    [Flags]
    public enum KeyStorePurpose
    {
        Encrypt = 1,
        Decrypt = 2,
    }

    public static class KeyProperties
    {
        public const string KeyAlgorithmAes = "AES";
        public const string BlockModeCbc = "CBC";
        public const string EncryptionPaddingPkcs7 = "PKCS7Padding";
    }

    public class KeyPermanentlyInvalidatedException : Java.Security.InvalidKeyException
    {
        public KeyPermanentlyInvalidatedException(string message) : base(message)
        {
        }
    }

    public class KeyGenParameterSpec : Java.Lang.Object, Java.Security.Spec.IAlgorithmParameterSpec
    {
        private KeyGenParameterSpec(string alias)
        {
            KeystoreAlias = alias;
        }

        public string KeystoreAlias { get; }

        public class Builder
        {
            private readonly string _alias;

            public Builder(string keystoreAlias, KeyStorePurpose purposes)
            {
                _alias = keystoreAlias;
            }

            /// <summary>
            /// These builder settings are ignored in this stub; the spec keeps only the alias,
            /// whereas Android applies them to the key it generates.
            /// </summary>
            public Builder SetUserAuthenticationRequired(bool required) => this;

            public Builder SetBlockModes(params string[] blockModes) => this;

            public Builder SetEncryptionPaddings(params string[] paddings) => this;

            public KeyGenParameterSpec Build() => new KeyGenParameterSpec(_alias);
        }
    }
}

namespace Android.Util
{
    public enum DisplayMetricsDensity
    {
        Medium = 160,
        Xhigh = 320,
        Xxhigh = 480,
    }

    public class DisplayMetrics : Java.Lang.Object
    {
        /// <summary>
        /// These values are fixed to a 1080×2160 screen at 480 dpi (density 3) whatever the host,
        /// while Android reports the real display.
        /// </summary>
        public DisplayMetricsDensity DensityDpi => DisplayMetricsDensity.Xxhigh;

        public float Density => 3f;

        public int WidthPixels => 1080;

        public int HeightPixels => 2160;
    }

    /// <summary>Logcat: lines go to logcat.txt in the app's data folder.</summary>
    public static class Log
    {
        private static readonly object Gate = new object();

        public static int Debug(string tag, string msg) => Write("D", tag, msg);

        public static int Info(string tag, string msg) => Write("I", tag, msg);

        public static int Warn(string tag, string msg) => Write("W", tag, msg);

        public static int Warn(string tag, Java.Lang.Throwable tr, string msg) => Write("W", tag, msg + "\n" + tr);

        public static int Error(string tag, string msg) => Write("E", tag, msg);

        public static int Error(string tag, Java.Lang.Throwable tr, string msg) => Write("E", tag, msg + "\n" + tr);

        private static int Write(string level, string tag, string msg)
        {
            lock (Gate)
            {
                // Lines logged before AndroidDevice.Start has set DataDir are dropped without a
                // trace.
                if (AndroidDevice.DataDir != null)
                {
                    File.AppendAllText(Path.Combine(AndroidDevice.DataDir, "logcat.txt"), $"{DateTime.Now:HH:mm:ss.fff} {level}/{tag}: {msg}\n");
                }
            }

            // These methods always return 0 here, whereas Android returns the number of bytes
            // written.
            return 0;
        }
    }
}

namespace Android.Text
{
    [Flags]
    public enum InputTypes
    {
        Null = 0,
        ClassText = 1,
        ClassNumber = 2,
        ClassPhone = 3,
        ClassDatetime = 4,
    }

    public class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(string text)
        {
            Text = text;
        }

        public string Text { get; }
    }
}

namespace Android.Text.Method
{
    public interface IMovementMethod
    {
    }

    public class ScrollingMovementMethod : Java.Lang.Object, IMovementMethod
    {
        public static IMovementMethod Instance { get; } = new ScrollingMovementMethod();
    }
}
