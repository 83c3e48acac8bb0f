// Stand-in for Xamarin.Forms.Platform.Android (and .AppCompat) and Xamarin.Forms.Visual.Material's
// FormsMaterial: Forms.Init gives Xamarin.Forms its platform services headless (the device's main
// loop, timers, named sizes, a simple text measure), FormsAppCompatActivity loads the app and
// keeps pages' appearing and disappearing in step with what is on screen, and the renderer and
// effect bases SOLTALIX.App.Droid derives from.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Xamarin.Forms.Internals;
using AView = Android.Views.View;

[assembly: Xamarin.Forms.ExportRenderer(typeof(Xamarin.Forms.DatePicker), typeof(Xamarin.Forms.Platform.Android.DatePickerRenderer))]

namespace Xamarin.Forms
{
    /// <summary>
    /// Xamarin.Forms platform classes that run without a screen. Forms.Init installs fixed device
    /// information, services that post work to the device loop, and text sizes computed by
    /// estimate. FormsAppCompatActivity builds no native views. After each pass of the main loop it
    /// works out which pages are on screen and sends them their appearing and disappearing events.
    /// The renderers create one native control for an element, follow its focus requests and attach
    /// platform effects to that control.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportCellAttribute : HandlerAttribute
    {
        public ExportCellAttribute(Type handler, Type target) : base(handler, target)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportImageSourceHandlerAttribute : HandlerAttribute
    {
        public ExportImageSourceHandlerAttribute(Type handler, Type target) : base(handler, target)
        {
        }
    }

    public static class FormsMaterial
    {
        /// <summary>
        /// Nothing is registered here, whereas the real FormsMaterial.Init sets up the Material
        /// renderers.
        /// </summary>
        public static void Init(Context context, Bundle bundle)
        {
        }
    }

    public static class Forms
    {
        public static bool IsInitialized { get; private set; }

        public static Context Context { get; private set; }

        public static void SetFlags(params string[] flags) => Device.SetFlags(flags);

        public static void Init(Context activity, Bundle bundle)
        {
            Context = activity;
            if (IsInitialized)
            {
                return;
            }

            Device.PlatformServices = new Platform.Android.AndroidPlatformServices();
            Device.Info = new Platform.Android.AndroidDeviceInfo();
            // The idiom is always Phone here; the real Init picks phone or tablet from the
            // device's screen.
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, Platform.Android.ResourcesProvider>();
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute), typeof(ExportCellAttribute), typeof(ExportImageSourceHandlerAttribute) });
            IsInitialized = true;
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public static class ColorExtensions
    {
        public static global::Android.Graphics.Color ToAndroid(this Color self)
        {
            return new global::Android.Graphics.Color((byte)(self.R * 255), (byte)(self.G * 255), (byte)(self.B * 255), (byte)(self.A * 255));
        }
    }

    /// <summary>The system styles (Device.Styles), as text sizes.</summary>
    internal class ResourcesProvider : ISystemResourcesProvider
    {
        /// <summary>
        /// These sizes are fixed numbers here, whereas the real provider reads them from Android's
        /// text appearances.
        /// </summary>
        public IResourceDictionary GetSystemResources()
        {
            var resources = new ResourceDictionary();
            var sizes = new[] { (Device.Styles.TitleStyleKey, 24.0), (Device.Styles.SubtitleStyleKey, 16.0), (Device.Styles.BodyStyleKey, 14.0),
                (Device.Styles.ListItemTextStyleKey, 16.0), (Device.Styles.ListItemDetailTextStyleKey, 14.0), (Device.Styles.CaptionStyleKey, 12.0) };
            foreach (var (key, size) in sizes)
            {
                resources[key] = new Style(typeof(Label)) { Setters = { new Setter { Property = Label.FontSizeProperty, Value = size } } };
            }

            return resources;
        }
    }

    /// <summary>
    /// The screen is always the same here: 1080 by 2160 pixels at scale 3, which gives 360 by 720
    /// units. The real class reads the display.
    /// </summary>
    internal class AndroidDeviceInfo : DeviceInfo
    {
        public override Size PixelScreenSize => new Size(1080, 2160);

        public override Size ScaledScreenSize => new Size(360, 720);

        public override double ScalingFactor => 3;
    }

    /// <summary>Xamarin.Forms' services on the device: its main loop, timers, sizes and files.</summary>
    internal class AndroidPlatformServices : IPlatformServices
    {
        public bool IsInvokeRequired => !AndroidDevice.Loop.IsMainThread;

        public string RuntimePlatform => Device.Android;

        /// <summary>
        /// Always Light here, whereas the real service follows the system's night mode.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => AndroidDevice.Loop.Post(action);

        public Ticker CreateTicker() => new LoopTicker();

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).ToArray();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input)
        {
            using (var md5 = MD5.Create())
            {
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
            }
        }

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro:
                    return 10;
                case NamedSize.Small:
                    return 14;
                case NamedSize.Medium:
                    return 17;
                case NamedSize.Large:
                    return 22;
                case NamedSize.Caption:
                    return 12;
                case NamedSize.Title:
                    return 24;
                case NamedSize.Header:
                    return 96;
                case NamedSize.Subtitle:
                    return 16;
                default:
                    return 14;
            }
        }

        public Color GetNamedColor(string name) => Color.Default;

        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            using (var client = new HttpClient(new Xamarin.Android.Net.AndroidClientHandler()))
            {
                var response = await client.GetAsync(uri, cancellationToken);
                return response.IsSuccessStatusCode ? await response.Content.ReadAsStreamAsync() : null;
            }
        }

        public IIsolatedStorageFile GetUserStoreForApplication() => new IsolatedStorage(Path.Combine(AndroidDevice.DataDir, "files", ".forms"));

        /// <summary>
        /// No intent is started here, whereas the real service opens the URI in another app.
        /// </summary>
        public void OpenUriAction(Uri uri) => AndroidDevice.Message("Geopend: " + uri);

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => AndroidDevice.Loop.Post(() =>
            {
                if (!callback())
                {
                    timer.Dispose();
                }
            }), null, interval, interval);
        }

        public void QuitApplication() => AndroidDevice.TopActivity?.Finish();

        /// <summary>No pixels: text is measured as 0.55 em a character and 1.2 em a line.</summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            string text = null;
            var fontSize = 14.0;
            switch (view)
            {
                case Label label:
                    text = label.Text ?? string.Concat(label.FormattedText?.Spans.Select(s => s.Text) ?? Enumerable.Empty<string>());
                    fontSize = label.FontSize;
                    break;
                case Button button:
                    text = button.Text;
                    fontSize = button.FontSize;
                    break;
                case Entry entry:
                    text = string.IsNullOrEmpty(entry.Text) ? entry.Placeholder : entry.Text;
                    fontSize = entry.FontSize;
                    break;
                case Editor editor:
                    text = editor.Text;
                    fontSize = editor.FontSize;
                    break;
                case DatePicker _:
                case TimePicker _:
                case Picker _:
                    text = "0000000000";
                    break;
                case Switch _:
                case CheckBox _:
                    return new SizeRequest(new Size(40, 40));
            }

            fontSize = fontSize > 0 ? fontSize : 14;
            var width = Math.Max(1, (text ?? string.Empty).Length) * fontSize * 0.55;
            var lines = 1.0;
            if (!double.IsInfinity(widthConstraint) && widthConstraint > 0 && width > widthConstraint)
            {
                lines = Math.Ceiling(width / widthConstraint);
                width = widthConstraint;
            }

            var size = new Size(Math.Ceiling(width) + 8, Math.Ceiling(lines * fontSize * 1.2) + 8);
            return new SizeRequest(size, new Size(Math.Min(size.Width, 40), size.Height));
        }

        /// <summary>Xamarin.Forms' animation clock, ticking on the main loop.</summary>
        private class LoopTicker : Ticker
        {
            private Timer _timer;

            protected override void EnableTimer()
            {
                _timer = new Timer(_ => AndroidDevice.Loop.Post(() => SendSignals()), null, 16, 16);
            }

            protected override void DisableTimer()
            {
                _timer?.Dispose();
                _timer = null;
            }
        }

        private class IsolatedStorage : IIsolatedStorageFile
        {
            private readonly string _root;

            public IsolatedStorage(string root)
            {
                _root = root;
                Directory.CreateDirectory(root);
            }

            public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Path.Combine(_root, path)));

            public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Path.Combine(_root, path)));

            public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Path.Combine(_root, path)));

            public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Path.Combine(_root, path))));

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share)
            {
                return Task.FromResult<Stream>(new FileStream(Path.Combine(_root, path), mode, access, share));
            }
        }
    }

    /// <summary>
    /// The activity that hosts a Xamarin.Forms application. What is on screen is the top modal
    /// page, else the main page, down through navigation and tabbed pages' current pages; after
    /// each piece of main-loop work, pages that left the screen get OnDisappearing and pages that
    /// came on it get OnAppearing (Xamarin.Forms ignores a repeated call).
    /// </summary>
    public class FormsAppCompatActivity : AndroidX.AppCompat.App.AppCompatActivity
    {
        private Application _application;
        private List<Page> _onScreen = new List<Page>();
        private bool _started;
        private bool _sleeping;

        public static int ToolbarResource { get; set; }

        public static int TabLayoutResource { get; set; }

        protected void LoadApplication(Application application)
        {
            _application = application ?? throw new ArgumentNullException(nameof(application));
            Xamarin.Forms.Application.SetCurrentApplication(application);
            AndroidDevice.Loop.AfterWork += UpdateScreen;
            // The content is an empty frame layout: no renderers are made for the pages, unlike
            // the real activity, which shows them natively.
            SetContentView(new global::Android.Widget.FrameLayout(this));
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, args) => OnDevice()?.Invoke(() => new global::Android.App.AlertDialog.Builder(this)
                .SetTitle(args.Title).SetMessage(args.Message)
                .SetPositiveButton(args.Accept, (s, e) => args.SetResult(true))
                .SetNegativeButton(args.Cancel, (s, e) => args.SetResult(false))
                .SetOnCancelListener((s, e) => args.SetResult(false))
                .Show()));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName, (page, args) => OnDevice()?.Invoke(() =>
            {
                var items = (args.Destruction == null ? args.Buttons : Enumerable.Prepend(args.Buttons, args.Destruction)).ToArray();
                new global::Android.App.AlertDialog.Builder(this)
                    .SetTitle(args.Title)
                    .SetItems(items, (s, e) => args.SetResult(items[e.Which]))
                    .SetNegativeButton(args.Cancel, (s, e) => args.SetResult(args.Cancel))
                    .SetOnCancelListener((s, e) => args.SetResult(args.Cancel))
                    .Show();
            }));
        }

        /// <summary>Runs the action only while this activity runs on the current device.</summary>
        private Action<Action> OnDevice() => AndroidDevice.Activities.Contains(this) ? a => a() : (Action<Action>)null;

        /// <summary>The pages on screen, outermost first.</summary>
        public static IEnumerable<Page> PagesOnScreen(Application application)
        {
            var page = application?.NavigationProxy.ModalStack.LastOrDefault() ?? application?.MainPage;
            while (page != null)
            {
                yield return page;
                switch (page)
                {
                    case IPageContainer<Page> container:
                        page = container.CurrentPage;
                        break;
                    case FlyoutPage flyout:
                        page = flyout.IsPresented ? flyout.Flyout : flyout.Detail;
                        break;
                    default:
                        page = null;
                        break;
                }
            }
        }

        public override void OnBackPressed()
        {
            var root = _application?.NavigationProxy.ModalStack.LastOrDefault() ?? _application?.MainPage;
            if (root != null && root.SendBackButtonPressed())
            {
                return;
            }

            base.OnBackPressed();
        }

        protected override void OnStart()
        {
            base.OnStart();
            if (_application == null)
            {
                return;
            }

            if (!_started)
            {
                _started = true;
                _application.SendStart();
            }
            else if (_sleeping)
            {
                _sleeping = false;
                _application.SendResume();
            }

            UpdateScreen();
        }

        protected override void OnStop()
        {
            base.OnStop();
            if (_application != null && _started && !_sleeping)
            {
                _sleeping = true;
                _application.SendSleep();
            }
        }

        protected override void OnDestroy()
        {
            AndroidDevice.Loop.AfterWork -= UpdateScreen;
            MessagingCenter.Unsubscribe<Page, AlertArguments>(this, Page.AlertSignalName);
            MessagingCenter.Unsubscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName);
            base.OnDestroy();
        }

        private void UpdateScreen()
        {
            if (_application == null || IsFinishing || _sleeping)
            {
                return;
            }

            var now = PagesOnScreen(_application).ToList();
            now.ForEach(p => p.IsPlatformEnabled = true);
            var before = _onScreen;
            _onScreen = now;
            // Pages that left the screen get their event innermost first, and new pages get theirs
            // outermost first.
            foreach (var gone in before.Where(p => !now.Contains(p)).Reverse())
            {
                ((IPageController)gone).SendDisappearing();
            }

            foreach (var come in now.Where(p => !before.Contains(p)))
            {
                ((IPageController)come).SendAppearing();
            }

            // Android's carousel renderer shows the item at Position and makes it the current one.
            foreach (var carousel in now.SelectMany(Descendants).OfType<CarouselView>().Where(c => c.CurrentItem == null))
            {
                var item = carousel.ItemsSource?.Cast<object>().Skip(carousel.Position).FirstOrDefault();
                if (item != null)
                {
                    carousel.CurrentItem = item;
                }
            }
        }

        private static IEnumerable<Element> Descendants(Element element)
        {
            return ((IElementController)element).LogicalChildren.SelectMany(c => new[] { c }.Concat(Descendants(c)));
        }
    }

    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; }

        public TElement NewElement { get; }
    }

    public interface IVisualElementRenderer
    {
        VisualElement Element { get; }

        AView View { get; }

        void SetElement(VisualElement element);
    }

    /// <summary>A renderer: a native view group that follows its element's properties.</summary>
    public class VisualElementRenderer<TElement> : global::Android.Widget.FrameLayout, IVisualElementRenderer, IEffectControlProvider
        where TElement : VisualElement
    {
        public VisualElementRenderer(Context context) : base(context)
        {
        }

        public TElement Element { get; private set; }

        VisualElement IVisualElementRenderer.Element => Element;

        AView IVisualElementRenderer.View => this;

        public void SetElement(VisualElement element)
        {
            var old = Element;
            if (old != null)
            {
                old.PropertyChanged -= OnElementPropertyChanged;
                old.FocusChangeRequested -= OnFocusChangeRequested;
            }

            Element = (TElement)element;
            OnElementChanged(new ElementChangedEventArgs<TElement>(old, Element));
            if (Element != null)
            {
                Element.PropertyChanged += OnElementPropertyChanged;
                Element.FocusChangeRequested += OnFocusChangeRequested;
                ((IElementController)Element).EffectControlProvider = this;
            }
        }

        void IEffectControlProvider.RegisterEffect(Effect effect)
        {
            if (effect is PlatformEffect platformEffect)
            {
                platformEffect.SetContainer(this);
                platformEffect.SetControl(NativeView);
            }
        }

        internal virtual AView NativeView => null;

        protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e)
        {
        }

        protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        protected virtual void OnFocusChangeRequested(object sender, VisualElement.FocusRequestArgs e)
        {
            var view = NativeView ?? this;
            if (e.Focus)
            {
                e.Result = view.RequestFocus();
            }
            else
            {
                view.ClearFocus();
                e.Result = true;
            }
        }
    }

    public class ViewRenderer<TView, TNativeView> : VisualElementRenderer<TView>
        where TView : View
        where TNativeView : AView
    {
        public ViewRenderer(Context context) : base(context)
        {
        }

        public TNativeView Control { get; private set; }

        internal override AView NativeView => Control;

        protected virtual TNativeView CreateNativeControl() => (TNativeView)Activator.CreateInstance(typeof(TNativeView), Context);

        protected void SetNativeControl(TNativeView control)
        {
            Control = control;
            AddView(control);
        }

        protected override void OnElementChanged(ElementChangedEventArgs<TView> e)
        {
            if (e.NewElement != null && Control == null)
            {
                SetNativeControl(CreateNativeControl());
            }

            base.OnElementChanged(e);
        }
    }

    public class EntryRenderer : ViewRenderer<Entry, global::Android.Widget.EditText>
    {
        public EntryRenderer(Context context) : base(context)
        {
        }
    }

    public class EditorRenderer : ViewRenderer<Editor, global::Android.Widget.EditText>
    {
        public EditorRenderer(Context context) : base(context)
        {
        }
    }

    public class LabelRenderer : ViewRenderer<Label, global::Android.Widget.TextView>
    {
        public LabelRenderer(Context context) : base(context)
        {
        }
    }

    public class CheckBoxRenderer : ViewRenderer<CheckBox, global::Android.Widget.CheckBox>
    {
        public CheckBoxRenderer(Context context) : base(context)
        {
        }
    }

    /// <summary>
    /// Xamarin.Forms' DatePicker: focusing it opens the date dialog; a chosen date is set on the
    /// picker, and the dialog's closing (a date or a cancel) unfocuses it.
    /// </summary>
    public class DatePickerRenderer : ViewRenderer<DatePicker, global::Android.Widget.EditText>
    {
        /// <summary>
        /// VisualElement does not let outside code set IsFocused, so its key is read through
        /// reflection. GetField gives null if that field is not present, and reading from null then
        /// throws when this class is first used.
        /// </summary>
        private static readonly BindablePropertyKey IsFocusedKey = (BindablePropertyKey)typeof(VisualElement)
            .GetField("IsFocusedPropertyKey", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);

        private global::Android.App.DatePickerDialog _dialog;

        public DatePickerRenderer(Context context) : base(context)
        {
        }

        protected override void OnFocusChangeRequested(object sender, VisualElement.FocusRequestArgs e)
        {
            e.Result = true;
            if (!e.Focus)
            {
                _dialog?.Dismiss();
                return;
            }

            var date = Element.Date;
            _dialog = new global::Android.App.DatePickerDialog(Context, (s, args) =>
            {
                Element.Date = args.Date;
                SetFocused(false);
            }, date.Year, date.Month - 1, date.Day);
            _dialog.CancelEvent += (s, args) => SetFocused(false);
            SetFocused(true);
            _dialog.Show();
        }

        private void SetFocused(bool focused) => ((IElementController)Element).SetValueFromRenderer(IsFocusedKey, focused);
    }

    public abstract class PlatformEffect : PlatformEffect<global::Android.Views.ViewGroup, AView>
    {
    }
}

namespace Xamarin.Forms.Platform.Android.AppCompat
{
    public class TabbedPageRenderer : VisualElementRenderer<TabbedPage>
    {
        public TabbedPageRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<TabbedPage> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement != null && ChildCount == 0)
            {
                var bar = new global::Android.Widget.LinearLayout(Context);
                // The navigation view gets no items here, whereas the real renderer adds one tab
                // for each child page.
                bar.AddView(new Google.Android.Material.BottomNavigation.BottomNavigationView(Context));
                AddView(bar);
            }
        }
    }
}
