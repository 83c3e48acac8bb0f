// Stands in for Xamarin.Essentials: Launcher, Share, Browser, Email, Sms and PhoneDialer. This
// device has an app for http(s), mailto, tel and sms addresses; what an app would be opened with
// is written as one line to the device screen, e.g. "[Browser] https://...".
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Launcher
    {
        private static readonly string[] OpenableSchemes = { "http", "https", "mailto", "tel", "sms" };

        public static Task<bool> CanOpenAsync(string uri)
            => CanOpenAsync(ToUri(uri));

        /// <summary>
        /// A fixed scheme list decides the answer here, while Xamarin.Essentials asks the operating
        /// system whether an installed app handles the address.
        /// </summary>
        public static Task<bool> CanOpenAsync(Uri uri)
        {
            if (uri == null)
            {
                throw new ArgumentNullException(nameof(uri));
            }

            return Task.FromResult(OpenableSchemes.Contains(uri.Scheme, StringComparer.OrdinalIgnoreCase));
        }

        public static Task OpenAsync(string uri)
            => OpenAsync(ToUri(uri));

        /// <summary>
        /// Throws FeatureNotSupportedException when no app on this device opens the address.
        /// </summary>
        public static async Task OpenAsync(Uri uri)
        {
            if (!await CanOpenAsync(uri))
            {
                throw new FeatureNotSupportedException($"No app on this device opens {uri}.");
            }

            AppData.Show("Launcher", uri.OriginalString);
        }

        public static Task OpenAsync(OpenFileRequest request)
        {
            var path = request?.File?.FullPath ?? throw new ArgumentNullException(nameof(request));
            if (!System.IO.File.Exists(path))
            {
                throw new FileNotFoundException("The file to open does not exist.", path);
            }

            AppData.Show("Launcher", path);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Opens the address when an app can, and says whether it did.
        /// </summary>
        public static Task<bool> TryOpenAsync(string uri)
            => TryOpenAsync(ToUri(uri));

        public static async Task<bool> TryOpenAsync(Uri uri)
        {
            if (!await CanOpenAsync(uri))
            {
                return false;
            }

            await OpenAsync(uri);
            return true;
        }

        private static Uri ToUri(string uri)
            => string.IsNullOrWhiteSpace(uri) ? throw new ArgumentNullException(nameof(uri)) : new Uri(uri);
    }

    public static class Share
    {
        public static Task RequestAsync(ShareFileRequest request)
        {
            AppData.Show("Share", request?.File?.FullPath ?? throw new ArgumentNullException(nameof(request)));
            return Task.CompletedTask;
        }
    }

    public static class Browser
    {
        public static Task OpenAsync(string uri, BrowserLaunchOptions options)
            => OpenAsync(string.IsNullOrWhiteSpace(uri) ? throw new ArgumentNullException(nameof(uri)) : new Uri(uri), options);

        /// <summary>
        /// options is ignored, so LaunchMode changes nothing here; in Xamarin.Essentials
        /// SystemPreferred opens an in-app browser and External opens the system browser.
        /// </summary>
        public static Task OpenAsync(Uri uri, BrowserLaunchOptions options)
        {
            AppData.Show("Browser", uri?.OriginalString ?? throw new ArgumentNullException(nameof(uri)));
            return Task.CompletedTask;
        }
    }

    public static class Email
    {
        /// <summary>
        /// No check for a mail app is made and only the recipients are shown, while
        /// Xamarin.Essentials throws FeatureNotSupportedException where the device can't compose
        /// email.
        /// </summary>
        public static Task ComposeAsync(EmailMessage message)
        {
            AppData.Show("Email", string.Join(", ", message?.To ?? new List<string>()));
            return Task.CompletedTask;
        }
    }

    public static class Sms
    {
        public static Task ComposeAsync(SmsMessage message)
        {
            var recipients = string.Join(", ", message?.Recipients ?? new List<string>());
            AppData.Show("Sms", string.IsNullOrEmpty(message?.Body) ? recipients : $"{recipients}: {message.Body}");
            return Task.CompletedTask;
        }
    }

    public static class PhoneDialer
    {
        public static void Open(string number)
        {
            if (string.IsNullOrWhiteSpace(number))
            {
                throw new ArgumentNullException(nameof(number));
            }

            AppData.Show("PhoneDialer", number);
        }
    }

    public class BrowserLaunchOptions
    {
        public BrowserLaunchMode LaunchMode { get; set; } = BrowserLaunchMode.SystemPreferred;
    }

    public enum BrowserLaunchMode
    {
        SystemPreferred,
        External
    }

    public class EmailMessage
    {
        public List<string> To { get; set; } = new List<string>();
    }

    public class SmsMessage
    {
        public SmsMessage(string body, IEnumerable<string> recipients)
        {
            Body = body;
            Recipients = recipients?.Where(r => !string.IsNullOrWhiteSpace(r)).ToList() ?? new List<string>();
        }

        public string Body { get; set; }

        public List<string> Recipients { get; set; }
    }

    public abstract class FileBase
    {
        protected FileBase(string fullPath)
        {
            FullPath = fullPath ?? throw new ArgumentNullException(nameof(fullPath));
        }

        public string FullPath { get; }
    }

    public class ReadOnlyFile : FileBase
    {
        public ReadOnlyFile(string fullPath) : base(fullPath)
        {
        }
    }

    public class ShareFile : FileBase
    {
        public ShareFile(string fullPath) : base(fullPath)
        {
        }
    }

    public class OpenFileRequest
    {
        public ReadOnlyFile File { get; set; }
    }

    public class ShareFileRequest
    {
        public ShareFile File { get; set; }

        /// <summary>
        /// Where the share sheet points from on a tablet; a phone ignores it.
        /// </summary>
        public System.Drawing.Rectangle PresentationSourceBounds { get; set; }
    }

    public class FeatureNotSupportedException : NotSupportedException
    {
        public FeatureNotSupportedException(string message) : base(message)
        {
        }
    }
}
