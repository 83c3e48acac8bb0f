// Stand-in for Android.Views and Android.Widget (Mono.Android): a plain view tree that holds
// ids, texts, values, visibility and click handlers, which the device shows as text and taps;
// layouts are inflated from the app's Resources/layout XML files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Views;

namespace Android.Views
{
    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8,
    }

    [Flags]
    public enum SoftInput
    {
        AdjustResize = 16,
        AdjustPan = 32,
    }

    [Flags]
    public enum GravityFlags
    {
        Center = 17,
        CenterHorizontal = 1,
        CenterVertical = 16,
        Top = 48,
        Bottom = 80,
        Left = 3,
        Right = 5,
    }

    public enum OverScrollMode
    {
        Always = 0,
        IfContentScrolls = 1,
        Never = 2,
    }

    public enum ScrollbarStyles
    {
        InsideOverlay = 0,
        InsideInset = 16777216,
        OutsideOverlay = 33554432,
    }

    public enum ImportantForAutofill
    {
        Auto = 0,
        Yes = 1,
        No = 2,
    }

    [Flags]
    public enum MotionEventActions
    {
        Down = 0,
        Up = 1,
        Move = 2,
        Cancel = 3,
    }

    public class MotionEvent : Java.Lang.Object
    {
        public MotionEventActions Action { get; set; }

        /// <summary>
        /// ActionMasked returns Action unchanged in this stub, while Android removes the
        /// pointer-index bits from the action.
        /// </summary>
        public MotionEventActions ActionMasked => Action;
    }

    public interface IMenuItem
    {
        int ItemId { get; }
    }

    public interface IViewParent
    {
        void RequestDisallowInterceptTouchEvent(bool disallowIntercept);
    }

    public class View : Java.Lang.Object
    {
        private IOnTouchListener _touchListener;

        public View(Context context)
        {
            Context = context;
        }

        public event EventHandler Click;

        public event EventHandler<LongClickEventArgs> LongClick;

        public event EventHandler<FocusChangeEventArgs> FocusChange;

        public Context Context { get; }

        public int Id { get; set; }

        public ViewStates Visibility { get; set; }

        public bool Enabled { get; set; } = true;

        public bool Clickable { get; set; }

        public bool LongClickable { get; set; }

        public bool Focusable { get; set; }

        public bool FocusableInTouchMode { get; set; }

        public bool IsFocused { get; private set; }

        public float Elevation { get; set; }

        public bool VerticalScrollBarEnabled { get; set; }

        public OverScrollMode OverScrollMode { get; set; }

        public ScrollbarStyles ScrollBarStyle { get; set; }

        public ImportantForAutofill ImportantForAutofill { get; set; }

        public ViewGroup.LayoutParams LayoutParameters { get; set; }

        public IViewParent Parent { get; internal set; }

        public View RootView => Parent is View parent ? parent.RootView : this;

        public int BackgroundResource { get; private set; }

        /// <summary>Whether tapping this view does something.</summary>
        public bool HasClickHandlers => Click != null;

        public static View Inflate(Context context, int resource, ViewGroup root) => LayoutInflater.Inflate(context, resource, root);

        /// <summary>
        /// Does nothing in this stub, while Android sets the view's background to the given color.
        /// </summary>
        public void SetBackgroundColor(Color color)
        {
        }

        public void SetBackgroundResource(int resid) => BackgroundResource = resid;

        public void SetOnTouchListener(IOnTouchListener listener) => _touchListener = listener;

        /// <summary>
        /// The hints are ignored in this stub, while Android stores them for the autofill service.
        /// </summary>
        public void SetAutofillHints(params string[] autofillHints)
        {
        }

        public bool PerformClick()
        {
            if (!Enabled)
            {
                return false;
            }

            // Unlike Android, whose performClick never calls the touch listener, this stub first
            // sends the touch listener a synthetic Up event and then raises Click, returning true
            // only when a Click handler exists.
            _touchListener?.OnTouch(this, new MotionEvent { Action = MotionEventActions.Up });
            Click?.Invoke(this, EventArgs.Empty);
            return Click != null;
        }

        /// <summary>
        /// This stub ignores Enabled and LongClickable, passes Handled as true, and returns whether
        /// any LongClick handler exists.
        /// </summary>
        public bool PerformLongClick()
        {
            LongClick?.Invoke(this, new LongClickEventArgs(true));
            return LongClick != null;
        }

        /// <summary>
        /// In this stub the view always gains focus and the method returns true, even when the view
        /// is not focusable or not visible. No other view loses focus. In Android, requestFocus
        /// returns false for such views and moves focus away from the previously focused view.
        /// </summary>
        public bool RequestFocus()
        {
            if (!IsFocused)
            {
                IsFocused = true;
                FocusChange?.Invoke(this, new FocusChangeEventArgs(true));
            }

            return true;
        }

        public void ClearFocus()
        {
            if (IsFocused)
            {
                IsFocused = false;
                FocusChange?.Invoke(this, new FocusChangeEventArgs(false));
            }
        }

        public View FindViewById(int id) => FindViewTraversal(id);

        public T FindViewById<T>(int id) where T : View => FindViewTraversal(id) as T;

        protected internal virtual View FindViewTraversal(int id) => Id == id ? this : null;

        public interface IOnTouchListener
        {
            bool OnTouch(View v, MotionEvent e);
        }

        public class LongClickEventArgs : EventArgs
        {
            public LongClickEventArgs(bool handled)
            {
                Handled = handled;
            }

            public bool Handled { get; set; }
        }

        public class FocusChangeEventArgs : EventArgs
        {
            public FocusChangeEventArgs(bool hasFocus)
            {
                HasFocus = hasFocus;
            }

            public bool HasFocus { get; }
        }
    }

    public class ViewGroup : View, IViewParent
    {
        private readonly List<View> _children = new List<View>();

        public ViewGroup(Context context) : base(context)
        {
        }

        public event EventHandler<ChildViewAddedEventArgs> ChildViewAdded;

        public int ChildCount => _children.Count;

        public View GetChildAt(int index) => _children[index];

        public virtual void AddView(View child)
        {
            child.Parent = this;
            _children.Add(child);
            ChildViewAdded?.Invoke(this, new ChildViewAddedEventArgs(this, child));
        }

        public void RemoveView(View child)
        {
            child.Parent = null;
            _children.Remove(child);
        }

        public void RemoveAllViews() => _children.ToList().ForEach(RemoveView);

        /// <summary>
        /// Does nothing in this stub, while Android passes the request up to its parents.
        /// </summary>
        public void RequestDisallowInterceptTouchEvent(bool disallowIntercept)
        {
        }

        protected internal override View FindViewTraversal(int id)
        {
            return base.FindViewTraversal(id) ?? _children.Select(c => c.FindViewTraversal(id)).FirstOrDefault(v => v != null);
        }

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public int Width { get; set; }

            public int Height { get; set; }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height)
            {
            }

            public int LeftMargin { get; set; }
            public int TopMargin { get; set; }
            public int RightMargin { get; set; }
            public int BottomMargin { get; set; }

            public void SetMargins(int left, int top, int right, int bottom)
            {
                LeftMargin = left;
                TopMargin = top;
                RightMargin = right;
                BottomMargin = bottom;
            }
        }

        public class ChildViewAddedEventArgs : EventArgs
        {
            public ChildViewAddedEventArgs(View parent, View child)
            {
                Parent = parent;
                Child = child;
            }

            public View Parent { get; }

            public View Child { get; }
        }
    }

    public class Window : Java.Lang.Object
    {
        public Window(Context context)
        {
            DecorView = new Widget.FrameLayout(context) { Id = Android.Resource.Id.Content };
        }

        /// <summary>The window's root; its content frame has the id android.R.id.content.</summary>
        public ViewGroup DecorView { get; }

        public SoftInput SoftInputMode { get; private set; }

        public void SetSoftInputMode(SoftInput mode) => SoftInputMode = mode;

        /// <summary>
        /// Ignored in this stub, while Android sets the window background.
        /// </summary>
        public void SetBackgroundDrawableResource(int resId)
        {
        }
    }

    /// <summary>Builds views from the app's layout XML files (Resources/layout/NAME.xml).</summary>
    public static class LayoutInflater
    {
        private static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";

        public static View Inflate(Context context, int resource, ViewGroup root = null)
        {
            var name = AndroidDevice.GetResourceName(resource) ?? throw new Android.Content.Res.Resources.NotFoundException("Layout 0x" + resource.ToString("x"));
            var file = Directory.GetFiles(Path.Combine(AndroidDevice.ResourcesDir, "layout"))
                .First(f => string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase));
            var view = Create(context, XDocument.Load(file).Root);
            // Unlike Android, whose inflate returns the root after attaching the new view to it,
            // this stub always returns the inflated view itself.
            root?.AddView(view);
            return view;
        }

        private static View Create(Context context, XElement element)
        {
            View view;
            switch (element.Name.LocalName)
            {
                case "TextView":
                    view = new Widget.TextView(context);
                    break;
                case "EditText":
                    view = new Widget.EditText(context);
                    break;
                case "Button":
                    view = new Widget.Button(context);
                    break;
                case "ImageView":
                    view = new Widget.ImageView(context);
                    break;
                case "DatePicker":
                    view = new Widget.DatePicker(context);
                    break;
                case "ProgressBar":
                    view = new Widget.ProgressBar(context);
                    break;
                // Unlike Android, which throws for a tag naming no known class, this stub makes
                // any unknown tag a LinearLayout when it has child elements and a plain View
                // otherwise. Only the id, text, hint and visibility="gone" attributes are read.
                default:
                    view = element.HasElements ? new Widget.LinearLayout(context) : new View(context);
                    break;
            }

            var id = (string)element.Attribute(AndroidNs + "id");
            if (id != null)
            {
                view.Id = AndroidDevice.GetIdentifier(id.Substring(id.IndexOf('/') + 1), "id");
            }

            if (view is Widget.TextView textView)
            {
                textView.Text = (string)element.Attribute(AndroidNs + "text");
                textView.Hint = (string)element.Attribute(AndroidNs + "hint");
            }

            if ((string)element.Attribute(AndroidNs + "visibility") == "gone")
            {
                view.Visibility = ViewStates.Gone;
            }

            foreach (var child in element.Elements())
            {
                ((ViewGroup)view).AddView(Create(context, child));
            }

            return view;
        }
    }
}

namespace Android.Widget
{
    public class TextView : View
    {
        public TextView(Context context) : base(context)
        {
        }

        public event EventHandler<Android.Text.TextChangedEventArgs> TextChanged;

        private string _text;

        public string Text
        {
            get => _text;
            set
            {
                _text = value;
                TextChanged?.Invoke(this, new Android.Text.TextChangedEventArgs(value));
            }
        }

        public string Hint { get; set; }

        public Android.Text.InputTypes InputType { get; set; }

        public Android.Text.Method.IMovementMethod MovementMethod { get; set; }

        public bool TextIsSelectable { get; private set; }

        /// <summary>A dialog's title line.</summary>
        internal bool IsTitle { get; set; }

        /// <summary>
        /// Ignored in this stub, like SetHighlightColor below.
        /// </summary>
        public void SetTextColor(Color color)
        {
        }

        public void SetHighlightColor(Color color)
        {
        }

        public void SetTextIsSelectable(bool selectable) => TextIsSelectable = selectable;
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context)
        {
            Focusable = true;
        }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context)
        {
            Clickable = true;
        }
    }

    public class CheckBox : Button
    {
        public CheckBox(Context context) : base(context)
        {
        }

        public bool Checked { get; set; }
    }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context)
        {
        }

        public ColorFilter ColorFilter { get; private set; }

        /// <summary>
        /// Ignored in this stub, while Android shows the drawable.
        /// </summary>
        public void SetImageResource(int resId)
        {
        }

        public void SetColorFilter(ColorFilter filter) => ColorFilter = filter;
    }

    public class ProgressBar : View
    {
        public ProgressBar(Context context) : base(context)
        {
        }
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context)
        {
        }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }

            public GravityFlags Gravity { get; set; }
        }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context)
        {
        }
    }

    /// <summary>A date field: the device types a date into it.</summary>
    public class DatePicker : FrameLayout
    {
        public DatePicker(Context context) : base(context)
        {
        }

        public DateTime DateTime { get; set; } = DateTime.Today;
    }
}
