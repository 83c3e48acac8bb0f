// Stand-in for the Android part of Acr.UserDialogs: UserDialogsImpl shows alerts, confirms,
// action sheets, loading and progress as Android dialogs over the top activity; the dialog
// fragment bases the app's Material dialogs derive from; ToNative for colours.
using System;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs.Fragments;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Widget;
using AndroidX.AppCompat.App;
using Google.Android.Material.BottomSheet;

namespace Acr.UserDialogs
{
    /// <summary>
    /// Dialogs from Acr.UserDialogs, built here from Android dialogs: every show and dismiss is
    /// posted to the UI thread of whatever activity the constructor's function returns at that
    /// moment. Each method hands back a disposable that closes its dialog. The loading spinner is a
    /// single progress dialog that is kept and reused.
    /// </summary>
    public static class Extensions
    {
        public static Android.Graphics.Color ToNative(this System.Drawing.Color color)
        {
            return new Android.Graphics.Color(color.R, color.G, color.B, color.A);
        }
    }

    public class UserDialogsImpl : IUserDialogs
    {
        private IProgressDialog _loading;

        public UserDialogsImpl(Func<Activity> getTopActivity)
        {
            TopActivityFunc = getTopActivity;
        }

        protected Func<Activity> TopActivityFunc { get; }

        public virtual IDisposable Alert(string message, string title = null, string okText = null)
        {
            return Show(new AlertDialog.Builder(TopActivityFunc(), AlertConfig.DefaultAndroidStyleId ?? 0)
                .SetTitle(title).SetMessage(message)
                .SetPositiveButton(okText ?? AlertConfig.DefaultOkText, null));
        }

        public virtual Task AlertAsync(string message, string title = null, string okText = null)
        {
            var done = new TaskCompletionSource<bool>();
            Show(new AlertDialog.Builder(TopActivityFunc(), AlertConfig.DefaultAndroidStyleId ?? 0)
                .SetTitle(title).SetMessage(message)
                .SetPositiveButton(okText ?? AlertConfig.DefaultOkText, (s, e) => done.TrySetResult(true))
                .SetOnCancelListener((s, e) => done.TrySetResult(true)));
            return done.Task;
        }

        public virtual Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null)
        {
            var done = new TaskCompletionSource<bool>();
            Show(new AlertDialog.Builder(TopActivityFunc(), ConfirmConfig.DefaultAndroidStyleId ?? 0)
                .SetTitle(title).SetMessage(message)
                .SetPositiveButton(okText ?? ConfirmConfig.DefaultOkText, (s, e) => done.TrySetResult(true))
                .SetNegativeButton(cancelText ?? ConfirmConfig.DefaultCancelText, (s, e) => done.TrySetResult(false))
                .SetOnCancelListener((s, e) => done.TrySetResult(false)));
            return done.Task;
        }

        public virtual IDisposable ActionSheet(ActionSheetConfig config)
        {
            var options = config.Options.ToList();
            // Only the options are listed here, with no row for the config's cancel or destructive
            // button.
            return Show(new AlertDialog.Builder(TopActivityFunc())
                .SetTitle(config.Title)
                .SetItems(options.Select(o => o.Text).ToArray(), (s, e) => options[e.Which].Action?.Invoke()));
        }

        public virtual void ShowLoading(string title = null)
        {
            if (_loading == null)
            {
                _loading = Progress(new ProgressDialogConfig { Title = title ?? ProgressDialogConfig.DefaultTitle, AutoShow = true });
                return;
            }

            _loading.Title = title ?? ProgressDialogConfig.DefaultTitle;
            _loading.Show();
        }

        public virtual void HideLoading() => _loading?.Hide();

        public virtual IProgressDialog Progress(string title = null) => Progress(new ProgressDialogConfig { Title = title });

        public virtual IProgressDialog Progress(ProgressDialogConfig config)
        {
            var dialog = new ProgressDialog(TopActivityFunc()) { Title = config.Title };
            if (config.AutoShow)
            {
                dialog.Show();
            }

            return dialog;
        }

        public virtual IDisposable Toast(string title)
        {
            // Disposing the result does nothing here, so unlike Acr.UserDialogs the message cannot
            // be closed through it.
            AndroidDevice.Message(title);
            return new DisposableAction(() => { });
        }

        protected IDisposable ShowDialog<TFragment, TConfig>(AppCompatActivity activity, TConfig config)
            where TFragment : AbstractAppCompatDialogFragment<TConfig>, new()
            where TConfig : class
        {
            var fragment = new TFragment { Config = config };
            activity.RunOnUiThread(() => fragment.Show(activity));
            return new DisposableAction(() => activity.RunOnUiThread(fragment.Dismiss));
        }

        private IDisposable Show(AlertDialog.Builder builder)
        {
            AlertDialog dialog = null;
            TopActivityFunc().RunOnUiThread(() => dialog = builder.Show());
            return new DisposableAction(() => TopActivityFunc().RunOnUiThread(() => dialog?.Dismiss()));
        }

        private class DisposableAction : IDisposable
        {
            private Action _action;

            public DisposableAction(Action action)
            {
                _action = action;
            }

            public void Dispose()
            {
                _action?.Invoke();
                _action = null;
            }
        }

        /// <summary>A spinner with a title, over the activity.</summary>
        private class ProgressDialog : IProgressDialog
        {
            private readonly Activity _activity;
            private Dialog _dialog;
            private TextView _text;
            private string _title;

            public ProgressDialog(Activity activity)
            {
                _activity = activity;
            }

            public string Title
            {
                get => _title;
                set
                {
                    _title = value;
                    _activity.RunOnUiThread(() =>
                    {
                        if (_text != null)
                        {
                            _text.Text = value;
                        }
                    });
                }
            }

            /// <summary>
            /// The value is only stored: the dialog shows an indeterminate spinner and never shows
            /// a percentage.
            /// </summary>
            public int PercentComplete { get; set; }

            public bool IsShowing => _dialog?.IsShowing ?? false;

            public void Show() => _activity.RunOnUiThread(() =>
            {
                if (_dialog == null)
                {
                    _dialog = new Dialog(_activity);
                    var content = new LinearLayout(_activity);
                    content.AddView(new ProgressBar(_activity));
                    content.AddView(_text = new TextView(_activity) { Text = _title });
                    _dialog.SetContentView(content);
                    _dialog.SetCancelable(false);
                }

                _dialog.Show();
            });

            public void Hide() => _activity.RunOnUiThread(() => _dialog?.Dismiss());

            public void Dispose() => Hide();
        }
    }
}

namespace Acr.UserDialogs.Fragments
{
    public abstract class AbstractAppCompatDialogFragment<T> : AppCompatDialogFragment where T : class
    {
        public T Config { get; set; }
    }

    /// <summary>An action sheet as a bottom sheet: the title, then one tappable row per option.</summary>
    public class BottomSheetDialogFragment : AbstractAppCompatDialogFragment<ActionSheetConfig>
    {
        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            var dialog = new BottomSheetDialog(Activity);
            var layout = new LinearLayout(Activity);
            if (!string.IsNullOrEmpty(Config.Title))
            {
                layout.AddView(new TextView(Activity) { Text = Config.Title, IsTitle = true });
            }

            foreach (var option in Config.Options)
            {
                var row = new LinearLayout(Activity) { Clickable = true };
                var icon = option.ItemIcon ?? Config.ItemIcon;
                if (icon != null)
                {
                    row.AddView(GetIcon(icon));
                }

                // The text is always passed as not destructive, so the override's second argument
                // never changes how a row looks.
                row.AddView(GetText(option.Text, false));
                row.Click += (s, e) =>
                {
                    Dismiss();
                    option.Action?.Invoke();
                };
                layout.AddView(row);
            }

            dialog.SetContentView(layout);
            SetDialogDefaults(dialog);
            return dialog;
        }

        protected virtual TextView GetText(string text, bool isDestructive) => new TextView(Activity) { Text = text };

        protected virtual ImageView GetIcon(string icon)
        {
            var image = new ImageView(Activity);
            image.SetImageResource(AndroidDevice.GetIdentifier(icon.Replace(".png", string.Empty), "drawable"));
            return image;
        }

        protected virtual void SetDialogDefaults(Dialog dialog)
        {
            dialog.SetCancelable(true);
        }
    }
}
