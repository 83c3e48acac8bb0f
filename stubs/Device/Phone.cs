// The phone (stands in for an Android device running the app): it starts the app as Android
// would, runs its main loop, shows what is on screen as text, and takes taps, typing, back and
// answers to pickers. Tests drive it in process; Program reads the same commands from stdin.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Runtime;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using AView = Android.Views.View;

namespace DeviceHost
{
    public class Phone
    {
        private static readonly BindablePropertyKey IsFocusedKey = (BindablePropertyKey)typeof(VisualElement)
            .GetField("IsFocusedPropertyKey", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);

        private readonly ConditionalWeakTable<VisualElement, IVisualElementRenderer> _renderers = new ConditionalWeakTable<VisualElement, IVisualElementRenderer>();
        private readonly ConditionalWeakTable<object, View> _itemViews = new ConditionalWeakTable<object, View>();
        private readonly List<Exception> _errors = new List<Exception>();
        private List<Action<string>> _typeActions = new List<Action<string>>();
        private List<Action> _tapActions = new List<Action>();
        private int _inRow;
        private bool _asleep;

        private Phone(string dataDir)
        {
            DataDir = dataDir;
        }

        /// <summary>The app's data folder ($SOLTALIX_DATA_DIR).</summary>
        public string DataDir { get; }

        /// <summary>How long the main loop must stay empty before the app counts as idle.</summary>
        public TimeSpan QuietPeriod { get; set; } = TimeSpan.FromMilliseconds(300);

        /// <summary>How long WaitForIdle waits at most.</summary>
        public TimeSpan IdleTimeout { get; set; } = TimeSpan.FromSeconds(30);

        /// <summary>Exceptions that escaped work on the main loop (on a phone the app would crash).</summary>
        public IReadOnlyList<Exception> Errors
        {
            get
            {
                lock (_errors)
                {
                    return _errors.ToList();
                }
            }
        }

        /// <summary>
        /// Starts the app in appAssembly as Android does: its [Application] class's OnCreate, then
        /// its MainLauncher activity. SOLTALIX_API_URL is set to apiUrl (when given) and
        /// SOLTALIX_DATA_DIR to dataDir (a fresh temp folder when null). One phone per process.
        /// </summary>
        public static Phone Start(Assembly appAssembly, string apiUrl = null, string dataDir = null)
        {
            dataDir ??= Path.Combine(Path.GetTempPath(), "soltalix-device-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dataDir);
            if (apiUrl != null)
            {
                Environment.SetEnvironmentVariable("SOLTALIX_API_URL", apiUrl);
            }

            Environment.SetEnvironmentVariable("SOLTALIX_DATA_DIR", dataDir);
            OpenedOnScreen.Install();

            // The installed app's version, as Android reports it to the app.
            Xamarin.Essentials.AppInfo.VersionString = appAssembly.GetName().Version.ToString(3);
            // Xamarin.Essentials on Android reads these from the installed package: VersionString
            // from its versionName and BuildString from its versionCode. Here both come from the
            // assembly version instead: its first three parts, then its revision number.
            Xamarin.Essentials.AppInfo.BuildString = appAssembly.GetName().Version.Revision.ToString();
            var phone = new Phone(dataDir);
            AndroidDevice.Start(dataDir);
            AndroidDevice.AssetsDir = Path.Combine(AppContext.BaseDirectory, "Assets");
            AndroidDevice.ResourcesDir = Path.Combine(AppContext.BaseDirectory, "Resources");
            var types = appAssembly.GetTypes();
            AndroidDevice.ResourceClass = types.FirstOrDefault(t => t.Name == "Resource" && t.GetNestedType("Layout") != null);
            AndroidDevice.Loop.UnhandledException += phone.OnCrash;

            var applicationType = types.FirstOrDefault(t => typeof(Android.App.Application).IsAssignableFrom(t) && t.GetCustomAttribute<ApplicationAttribute>() != null);
            var launcher = types.FirstOrDefault(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true)
                ?? throw new InvalidOperationException("No activity with MainLauncher = true in " + appAssembly.GetName().Name);
            AndroidDevice.Loop.Post(() =>
            {
                if (applicationType != null)
                {
                    AndroidDevice.CreateApplication(applicationType);
                }

                AndroidDevice.StartActivity(null, new Intent(Android.App.Application.Context, launcher).SetAction(Intent.ActionMain));
            });
            phone.WaitForIdle();
            return phone;
        }

        /// <summary>
        /// Waits until the main loop has been quiet for QuietPeriod, no HTTP request is in flight
        /// and no spinner is on top (one under an alert waits for the person); false when
        /// IdleTimeout passed first.
        /// </summary>
        public bool WaitForIdle()
        {
            var deadline = DateTime.UtcNow + IdleTimeout;
            while (DateTime.UtcNow < deadline)
            {
                if (AndroidDevice.Loop.IsQuiet(QuietPeriod) && AndroidDevice.HttpIdle
                    && !AndroidDevice.Loop.InvokeAsync(() => AndroidDevice.Dialogs.LastOrDefault() is Dialog top && HasSpinner(top.Window.DecorView)).GetAwaiter().GetResult())
                {
                    return true;
                }

                Thread.Sleep(20);
            }

            return false;
        }

        /// <summary>The screen as text, once the app is idle; actionable lines are numbered.</summary>
        public string Screen()
        {
            WaitForIdle();
            return AndroidDevice.Loop.InvokeAsync(Render).GetAwaiter().GetResult();
        }

        public string Tap(int number) => Act(() => _tapActions[number - 1], "tap");

        public string Type(int number, string text) => Act(() =>
        {
            var action = _typeActions[number - 1] ?? throw new InvalidOperationException($"Line {number} takes no text.");
            return () => action(text);
        }, "type");

        public string Back() => Act(() => () =>
        {
            if (AndroidDevice.PendingRequest != null)
            {
                AndroidDevice.AnswerRequest(null);
            }
            else if (AndroidDevice.Dialogs.Count > 0)
            {
                // Android cancels a dialog on back only when it is cancelable. Here the top dialog
                // is always cancelled, even one built with SetCancelable(false).
                AndroidDevice.Dialogs.Last().Cancel();
            }
            else
            {
                AndroidDevice.TopActivity?.OnBackPressed();
            }
        }, "back");

        /// <summary>The Home button: the app goes to the background (its activity pauses and stops).</summary>
        public string Sleep() => Act(() => () =>
        {
            _asleep = true;
            AndroidDevice.TopActivity?.PauseInternal();
            AndroidDevice.TopActivity?.StopInternal();
        }, "sleep");

        /// <summary>The app is opened again from the background.</summary>
        public string Resume() => Act(() => () =>
        {
            _asleep = false;
            AndroidDevice.TopActivity?.RestartInternal();
        }, "resume");

        /// <summary>Answers the open file, gallery or camera picker with a file of this machine.</summary>
        public string Pick(string path) => Act(() => () => AndroidDevice.AnswerRequest(Path.GetFullPath(path)), "pick");

        /// <summary>
        /// Another app shares a file of this machine with the app: an intent with this action and
        /// the file as its clip data, delivered to the app's activity on top.
        /// </summary>
        public string Share(string action, string path) => Act(() =>
        {
            var top = AndroidDevice.TopActivity ?? throw new InvalidOperationException("The app is not running.");
            var intent = new Intent(Android.App.Application.Context, top.GetType()).SetAction(action);
            intent.ClipData = new ClipData(Android.Net.Uri.FromFile(new Java.IO.File(Path.GetFullPath(path))));
            return () => AndroidDevice.StartActivity(null, intent);
        }, "share");

        /// <summary>Runs one command line (tap N, type N text, back, pick PATH, share ACTION PATH, sleep, resume) and returns the screen after it.</summary>
        public string Run(string command)
        {
            var parts = command.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            switch (parts.FirstOrDefault())
            {
                case "tap" when parts.Length == 2:
                    return Tap(int.Parse(parts[1]));
                case "type" when parts.Length >= 2:
                    return Type(int.Parse(parts[1]), parts.Length == 3 ? parts[2] : string.Empty);
                case "back":
                    return Back();
                case "pick" when parts.Length >= 2:
                    return Pick(command.Trim().Substring(5).Trim());
                case "share" when parts.Length == 3:
                    return Share(parts[1], parts[2]);
                case "sleep":
                    return Sleep();
                case "resume":
                    return Resume();
                default:
                    return "Commands: tap N | type N text | back | pick PATH | share ACTION PATH | sleep | resume | quit\n" + Screen();
            }
        }

        private string Act(Func<Action> find, string what)
        {
            Screen();
            Action action;
            try
            {
                action = AndroidDevice.Loop.InvokeAsync(find).GetAwaiter().GetResult();
            }
            catch (ArgumentOutOfRangeException)
            {
                return $"No line to {what}.\n" + Screen();
            }
            catch (InvalidOperationException ex)
            {
                return ex.Message + "\n" + Screen();
            }

            AndroidDevice.Loop.Post(() =>
            {
                // Every command clears a snackbar that is not indefinite. Material's Snackbar
                // stays up until its duration runs out, it is swiped away or its action is used. A
                // touch elsewhere on the screen does not dismiss it.
                if (AndroidDevice.Snackbar?.Duration != Google.Android.Material.Snackbar.BaseTransientBottomBar.LengthIndefinite)
                {
                    AndroidDevice.Snackbar = null;
                }

                action?.Invoke();
            });
            return Screen();
        }

        private void OnCrash(Exception ex)
        {
            lock (_errors)
            {
                _errors.Add(ex);
            }

            Console.Error.WriteLine("[app error] " + ex);
            AndroidDevice.Message($"Fout in de app: {ex.GetType().Name}: {ex.Message}");
        }

        private string Render()
        {
            var screen = new ScreenWriter();
            _tapActions = screen.Taps;
            _typeActions = screen.Types;
            lock (AndroidDevice.Notifications)
            {
                foreach (var notification in AndroidDevice.Notifications.Values)
                {
                    screen.Line("(melding) " + notification);
                }
            }

            while (AndroidDevice.Messages.TryDequeue(out var message))
            {
                screen.Line("* " + message);
            }

            if (_asleep)
            {
                screen.Line("(de app staat op de achtergrond)");
                return screen.ToString();
            }

            var request = AndroidDevice.PendingRequest;
            if (request != null)
            {
                screen.Line($"== Kiezen ({request.Kind}) ==");
                screen.Line("pick PATH answers with a file; back cancels");
                return screen.ToString();
            }

            if (AndroidDevice.Dialogs.Count > 0)
            {
                screen.Line("== Dialoog ==");
                WriteNative(screen, AndroidDevice.Dialogs.Last().Window.DecorView);
                return screen.ToString();
            }

            if (AndroidDevice.TopActivity == null)
            {
                screen.Line("(de app is gesloten)");
                return screen.ToString();
            }

            var pages = FormsAppCompatActivity.PagesOnScreen(Xamarin.Forms.Application.Current).ToList();
            if (pages.Count == 0)
            {
                WriteNative(screen, AndroidDevice.TopActivity.Window.DecorView);
            }
            else
            {
                WritePage(screen, pages);
            }

            var snackbar = AndroidDevice.Snackbar;
            if (snackbar != null)
            {
                screen.Line("-- " + snackbar.Text);
                WriteNative(screen, snackbar.View);
            }

            return screen.ToString();
        }

        private void WritePage(ScreenWriter screen, List<Page> pages)
        {
            var page = pages.Last();
            screen.Line("== " + (pages.Select(p => p.Title).LastOrDefault(t => !string.IsNullOrEmpty(t)) ?? page.GetType().Name) + " ==");
            foreach (var tabbed in pages.OfType<TabbedPage>())
            {
                foreach (var tab in tabbed.Children)
                {
                    var current = tab == tabbed.CurrentPage;
                    screen.Tap($"tab {tab.Title}{(current ? " *" : string.Empty)}", () =>
                    {
                        if (!current)
                        {
                            tabbed.CurrentPage = tab;
                        }
                        else if (Renderer(tabbed) is AView view)
                        {
                            Reselect(view);
                        }
                    });
                }
            }

            foreach (var item in pages.SelectMany(p => p.ToolbarItems).Distinct())
            {
                screen.Tap("(menu) " + (item.Text ?? item.IconImageSource?.ToString()), ((IMenuItemController)item).Activate, item.IsEnabled);
            }

            if (page is ContentPage contentPage && contentPage.Content != null)
            {
                Write(screen, contentPage.Content);
            }
        }

        private static void Reselect(AView view)
        {
            if (view is Google.Android.Material.BottomNavigation.BottomNavigationView navigation)
            {
                navigation.Reselect(null);
            }
            else if (view is Android.Views.ViewGroup group)
            {
                for (var i = 0; i < group.ChildCount; i++)
                {
                    Reselect(group.GetChildAt(i));
                }
            }
        }

        private void Write(ScreenWriter screen, Element element)
        {
            // Hidden elements have their renderers too (a hidden picker opens its dialog on focus).
            if (element is VisualElement withRenderer)
            {
                Renderer(withRenderer);
            }

            if (element is VisualElement visual && (!visual.IsVisible || visual.Opacity <= 0))
            {
                return;
            }

            var enabled = (element as VisualElement)?.IsEnabled ?? true;
            switch (element)
            {
                case Label label:
                    var text = label.Text ?? string.Concat(label.FormattedText?.Spans.Select(s => s.Text) ?? Enumerable.Empty<string>());
                    var tappedSpans = label.FormattedText?.Spans.Where(s => s.GestureRecognizers.OfType<TapGestureRecognizer>().Any()).ToList();
                    if (label.Text == null && tappedSpans?.Count > 0)
                    {
                        // A finger on a link span taps that span's recognizers, with the label as sender.
                        tappedSpans.ForEach(span => screen.Tap(tappedSpans.Count == 1 ? text : span.Text, () =>
                            span.GestureRecognizers.OfType<TapGestureRecognizer>().ToList().ForEach(r => r.SendTapped(label))));
                    }
                    else if (HasTap(label) && !IsDeadTap(label))
                    {
                        screen.Tap(Name(label, text), () => SendTap(label));
                    }
                    else if (!string.IsNullOrWhiteSpace(text) && _inRow == 0)
                    {
                        screen.Line(text);
                    }

                    return;
                case Button button:
                    screen.Tap("(" + Name(button, button.Text, (button.ImageSource as FileImageSource)?.File) + ")", button.SendClicked, enabled);
                    return;
                case ImageButton imageButton:
                    screen.Tap("(" + Name(imageButton, (imageButton.Source as FileImageSource)?.File) + ")", imageButton.SendClicked, enabled);
                    return;
                case Entry entry when IsInputTransparent(entry):
                    // A tap passes on, as to what lies under it; typing does not reach it.
                    screen.Field($"{FieldName(entry.Placeholder)}: {entry.Text}", () => Focus(entry), null, enabled);
                    return;
                case Entry entry:
                    screen.Field($"{FieldName(entry.Placeholder)}: {(entry.IsPassword ? new string('*', entry.Text?.Length ?? 0) : entry.Text)}", () => Focus(entry), t => TypeInto(entry, t), enabled);
                    return;
                case Editor editor:
                    screen.Field($"{FieldName(editor.Placeholder)}: {editor.Text}", () => Focus(editor), t => TypeInto(editor, t), enabled);
                    return;
                case WebView webView when (Renderer(webView) as AView)?.FindFocusTarget() is Android.Webkit.WebView page:
                    if (page.IsEditable)
                    {
                        screen.Field($"web: {page.Text}", null, page.Type, enabled);
                    }
                    else if (!string.IsNullOrEmpty(page.Text))
                    {
                        screen.Line(page.Text);
                    }

                    return;
                case SearchBar searchBar:
                    screen.Field($"{FieldName(searchBar.Placeholder)}: {searchBar.Text}", () => Focus(searchBar), t =>
                    {
                        TypeInto(searchBar, t);
                        searchBar.OnSearchButtonPressed();
                    }, enabled);
                    return;
                case Switch toggle:
                    screen.Tap((toggle.IsToggled ? "[aan] " : "[uit] ") + Describe(toggle), () => toggle.IsToggled = !toggle.IsToggled, enabled);
                    return;
                case CheckBox checkBox when IsInputTransparent(checkBox):
                    screen.Line((checkBox.IsChecked ? "[x] " : "[ ] ") + Describe(checkBox));
                    return;
                case CheckBox checkBox:
                    screen.Tap((checkBox.IsChecked ? "[x] " : "[ ] ") + Describe(checkBox), () => checkBox.IsChecked = !checkBox.IsChecked, enabled);
                    return;
                case Picker picker:
                    screen.Tap($"{picker.Title}: {picker.SelectedItem} (kiezen)", () => ShowPicker(picker), enabled);
                    return;
                case Xamarin.Forms.DatePicker datePicker:
                    // On Android, a tap on a Xamarin.Forms DatePicker opens a date dialog. Here
                    // the line opens nothing and takes typed text instead, which is parsed with
                    // nl-NL rules. Text that does not parse throws from DateTime.Parse.
                    screen.Field($"datum: {datePicker.Date.ToString(datePicker.Format ?? "d")} (type dd-MM-jjjj)", null, t => datePicker.Date = DateTime.Parse(t, new System.Globalization.CultureInfo("nl-NL")), enabled);
                    return;
                case TimePicker timePicker:
                    // As with the date, Android would open a time dialog on a tap. Here the time
                    // is typed and parsed by TimeSpan.Parse, and text that does not parse throws.
                    screen.Field($"tijd: {timePicker.Time:hh\\:mm} (type uu:mm)", null, t => timePicker.Time = TimeSpan.Parse(t), enabled);
                    return;
                case RefreshView refresh:
                    // A pull down on the list: the view starts refreshing (as its renderer sets it), which runs its command.
                    WriteChildren(screen, refresh);
                    screen.Tap("(vernieuwen)", () => ((IVisualElementController)refresh).SetValueFromRenderer(RefreshView.IsRefreshingProperty, true), enabled);
                    return;
                case CarouselView carousel:
                    if (carousel.CurrentItem != null && carousel.ItemTemplate != null)
                    {
                        Write(screen, ItemView(carousel.CurrentItem, carousel.ItemTemplate, carousel));
                    }

                    return;
            }

            if (element is View tappable && HasTap(tappable) && !HasInnerTapOverSameTexts(tappable))
            {
                screen.Tap(Name(tappable, string.Join(" | ", Texts(element))), () => SendTap(tappable), enabled);
                _inRow++;
                WriteChildren(screen, element);
                _inRow--;
                return;
            }

            WriteChildren(screen, element);
        }

        private void WriteChildren(ScreenWriter screen, Element element)
        {
            foreach (var child in ((IElementController)element).LogicalChildren.ToList())
            {
                Write(screen, child);
            }
        }

        /// <summary>
        /// The first of the texts with something readable (icon font glyphs are not), else the
        /// view's AutomationId, else the command it is bound to, else its type.
        /// </summary>
        private static string Name(View view, params string[] texts)
        {
            return texts.Select(Readable).FirstOrDefault(t => t.Length > 0) ?? view.AutomationId ?? CommandPath(view) ?? "<" + view.GetType().Name + ">";
        }

        private static string Readable(string text) => new string((text ?? string.Empty).Where(c => c < '\uE000' || c > '\uF8FF').ToArray()).Trim();

        /// <summary>
        /// Whether a tappable view inside this one shows the same texts: a finger on them reaches
        /// the inner one, so the outer one gets no line of its own.
        /// </summary>
        private static bool HasInnerTapOverSameTexts(View view)
        {
            var texts = Texts(view).ToList();
            return texts.Count > 0 && Descendants(view).OfType<View>().Any(d => HasTap(d) && d.IsVisible && Texts(d).Concat(d is Label l ? new[] { Readable(l.Text) } : Array.Empty<string>()).SequenceEqual(texts));
        }

        private static IEnumerable<Element> Descendants(Element element)
        {
            foreach (var child in ((IElementController)element).LogicalChildren)
            {
                yield return child;
                foreach (var inner in Descendants(child))
                {
                    yield return inner;
                }
            }
        }

        /// <summary>The texts of the visible labels inside an element, in order.</summary>
        private static IEnumerable<string> Texts(Element element)
        {
            foreach (var child in ((IElementController)element).LogicalChildren)
            {
                if (child is VisualElement visual && !visual.IsVisible)
                {
                    continue;
                }

                var text = Readable((child as Label)?.Text);
                if (text.Length > 0)
                {
                    yield return text;
                }

                foreach (var inner in Texts(child))
                {
                    yield return inner;
                }
            }
        }

        /// <summary>A compiled (XamlC) binding's last property name.</summary>
        private static string CompiledPath(object binding)
        {
            var handlers = binding?.GetType().GetField("_handlers", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(binding) as Array;
            var last = handlers?.Length > 0 ? handlers.GetValue(handlers.Length - 1) : null;
            return last?.GetType().GetProperty("PropertyName", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(last) as string;
        }

        /// <summary>The path of the binding on the view's Command (or its tap's), e.g. "NextCommand".</summary>
        private static string CommandPath(View view)
        {
            var getContext = typeof(BindableObject).GetMethod("GetContext", BindingFlags.NonPublic | BindingFlags.Instance);
            var targets = new List<BindableObject> { view };
            targets.AddRange(view.GestureRecognizers.OfType<TapGestureRecognizer>());
            foreach (var target in targets)
            {
                var property = target.GetType().GetField("CommandProperty", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy)?.GetValue(null) as BindableProperty;
                var context = property == null ? null : getContext?.Invoke(target, new object[] { property });
                var binding = context?.GetType().GetField("Binding")?.GetValue(context);
                var path = (binding as Binding)?.Path ?? CompiledPath(binding);
                if (!string.IsNullOrEmpty(path) && path != ".")
                {
                    return path;
                }
            }

            return null;
        }

        private static string FieldName(string placeholder) => string.IsNullOrEmpty(placeholder) ? "veld" : placeholder;

        private static string Describe(View view) => view.AutomationId ?? string.Empty;

        /// <summary>A label-like button (an icon) whose Command is not set: a tap on it does nothing.</summary>
        private static bool IsDeadTap(View view)
        {
            var command = view.GetType().GetProperty("Command");
            return command != null && typeof(System.Windows.Input.ICommand).IsAssignableFrom(command.PropertyType) && command.GetValue(view) == null;
        }

        /// <summary>Touches go through the view (or a parent that passes it on) to what lies under it: it takes no typing.</summary>
        private static bool IsInputTransparent(VisualElement element)
        {
            for (var e = element; e != null; e = e.Parent as VisualElement)
            {
                if (e.InputTransparent && (e == element || (e as Layout)?.CascadeInputTransparent != false))
                {
                    return true;
                }
            }

            return false;
        }

        private static bool HasTap(View view) => view.GestureRecognizers.OfType<TapGestureRecognizer>().Any();

        private static void SendTap(View view)
        {
            foreach (var recognizer in view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList())
            {
                recognizer.SendTapped(view);
            }
        }

        /// <summary>A tap on a field: it takes the focus again (its native view too), as after a tap elsewhere.</summary>
        private void Focus(VisualElement element)
        {
            var native = (Renderer(element) as AView)?.FindFocusTarget();
            element.SetValue(IsFocusedKey, false);
            native?.ClearFocus();
            element.SetValue(IsFocusedKey, true);
            native?.RequestFocus();
        }

        private static void TypeInto(InputView input, string text)
        {
            // Typing on a phone changes the text one keystroke at a time, so Xamarin.Forms raises
            // TextChanged once per change. Here the whole text replaces the old one in a single
            // assignment, so it is raised once, and Completed is not raised.
            input.SetValue(IsFocusedKey, true);
            input.Text = text;
            input.SetValue(IsFocusedKey, false);
        }

        /// <summary>Android's picker dialog: the items as a list.</summary>
        private static void ShowPicker(Picker picker)
        {
            var items = picker.Items.ToArray();
            new AlertDialog.Builder(Forms.Context)
                .SetTitle(picker.Title)
                .SetItems(items, (s, e) => picker.SelectedIndex = e.Which)
                .SetNegativeButton("Annuleren", null)
                .Show();
        }

        private View ItemView(object item, DataTemplate template, Element parent)
        {
            return _itemViews.GetValue(item, i =>
            {
                var selected = template is DataTemplateSelector selector ? selector.SelectTemplate(i, parent) : template;
                var view = (View)selected.CreateContent();
                view.BindingContext = i;
                return view;
            });
        }

        /// <summary>The renderer SOLTALIX.App.Droid exports for this element's type, created once.</summary>
        private object Renderer(VisualElement element)
        {
            var type = Registrar.Registered.GetHandlerType(element.GetType());
            if (type == null || !typeof(IVisualElementRenderer).IsAssignableFrom(type))
            {
                return null;
            }

            return _renderers.GetValue(element, e =>
            {
                var renderer = (IVisualElementRenderer)Activator.CreateInstance(type, Forms.Context);
                renderer.SetElement(e);
                return renderer;
            });
        }

        private void WriteNative(ScreenWriter screen, AView view)
        {
            if (view.Visibility != Android.Views.ViewStates.Visible)
            {
                return;
            }

            switch (view)
            {
                case Android.Widget.EditText edit:
                    screen.Field($"{edit.Hint}: {edit.Text}", () => edit.PerformClick(), t => edit.Text = t, edit.Enabled);
                    return;
                case Android.Widget.DatePicker date:
                    screen.Field($"datum: {date.DateTime:dd-MM-yyyy} (type dd-MM-jjjj)", null, t => date.DateTime = DateTime.Parse(t, new System.Globalization.CultureInfo("nl-NL")), date.Enabled);
                    return;
                case Android.Widget.ProgressBar _:
                    screen.Line("(bezig...)");
                    return;
                case Android.Widget.TextView text when !text.HasClickHandlers && !(text is Android.Widget.Button):
                    if (!string.IsNullOrEmpty(text.Text))
                    {
                        screen.Line(text.IsTitle ? "-- " + text.Text + " --" : text.Text);
                    }

                    return;
            }

            if (view.HasClickHandlers)
            {
                var texts = new ScreenWriter();
                WriteNativeChildren(texts, view);
                var label = (view as Android.Widget.TextView)?.Text ?? texts.ToString().Replace(Environment.NewLine, " ").Trim();
                screen.Tap("(" + label + ")", () => view.PerformClick(), view.Enabled);
                return;
            }

            WriteNativeChildren(screen, view);
        }

        private static bool HasSpinner(AView view)
        {
            if (view is Android.Widget.ProgressBar)
            {
                return view.Visibility == Android.Views.ViewStates.Visible;
            }

            var group = view as Android.Views.ViewGroup;
            return group != null && Enumerable.Range(0, group.ChildCount).Any(i => HasSpinner(group.GetChildAt(i)));
        }

        private void WriteNativeChildren(ScreenWriter screen, AView view)
        {
            if (view is Android.Views.ViewGroup group)
            {
                for (var i = 0; i < group.ChildCount; i++)
                {
                    WriteNative(screen, group.GetChildAt(i));
                }
            }
        }

        /// <summary>Screen text with numbered actionable lines.</summary>
        private class ScreenWriter
        {
            private readonly StringBuilder _text = new StringBuilder();

            public List<Action> Taps { get; } = new List<Action>();

            public List<Action<string>> Types { get; } = new List<Action<string>>();

            public void Line(string text) => _text.AppendLine(text);

            public void Tap(string text, Action tap, bool enabled = true) => Field(text, tap, null, enabled);

            public void Field(string text, Action tap, Action<string> type, bool enabled = true)
            {
                Taps.Add(enabled ? tap : null);
                Types.Add(enabled ? type : null);
                _text.AppendLine($"[{Taps.Count}] {text}{(enabled ? string.Empty : " (uit)")}");
            }

            public override string ToString() => _text.ToString();
        }
    }

    /// <summary>
    /// The console with what the app's openers (Xamarin.Essentials' Browser, Launcher, Email...)
    /// write, e.g. "[Browser] https://...", also shown on the phone's screen.
    /// </summary>
    internal sealed class OpenedOnScreen : TextWriter
    {
        private static readonly string[] Openers = { "Browser", "Launcher", "Email", "Sms", "PhoneDialer", "Share", "Settings" };
        private static bool _installed;
        private readonly TextWriter _console;

        private OpenedOnScreen(TextWriter console)
        {
            _console = console;
        }

        public static void Install()
        {
            if (!_installed)
            {
                _installed = true;
                Console.SetOut(new OpenedOnScreen(Console.Out));
            }
        }

        public override Encoding Encoding => _console.Encoding;

        public override void Write(char value) => _console.Write(value);

        public override void WriteLine(string value)
        {
            if (value != null && Openers.Any(o => value.StartsWith("[" + o + "] ", StringComparison.Ordinal)))
            {
                AndroidDevice.Message(value);
            }

            _console.WriteLine(value);
        }
    }

    internal static class NativeViewExtensions
    {
        /// <summary>The renderer's native control, where focus goes.</summary>
        public static AView FindFocusTarget(this AView renderer)
        {
            var control = renderer.GetType().GetProperty("Control")?.GetValue(renderer) as AView;
            return control ?? renderer;
        }
    }
}
