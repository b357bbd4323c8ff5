// Stand-in for Android.Views (+ InputMethods): View and ViewGroup holding their state and raising their events,
// the Window of an activity, the LayoutInflater that builds view trees from the app's layout XML, and the enums.
// No rendering and no measuring: sizes come from layout_width/height, SetMinimumHeight or fixed defaults.
using System.Collections.Concurrent;
using System.Reflection;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;

namespace Android.Views
{
    public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }

    [Flags]
    public enum GravityFlags
    {
        NoGravity = 0, CenterHorizontal = 1, Left = 3, Right = 5, CenterVertical = 16, Center = 17, Top = 48, Bottom = 80,
        Start = 8388611, End = 8388613, FillHorizontal = 7, FillVertical = 112, Fill = 119,
    }

    [Flags]
    public enum SoftInput { StateUnspecified = 0, StateHidden = 2, StateAlwaysHidden = 3, StateVisible = 4, AdjustResize = 16, AdjustPan = 32, AdjustNothing = 48 }

    public enum Keycode { Unknown = 0, Back = 4, Enter = 66, Menu = 82, Search = 84 }

    public enum KeyEventActions { Down = 0, Up = 1 }

    public class KeyEvent : Java.Lang.Object
    {
        public KeyEvent(KeyEventActions action, Keycode code) { Action = action; KeyCode = code; }
        public KeyEventActions Action { get; }
        public Keycode KeyCode { get; }
    }

    public enum MeasureSpecMode { Unspecified = 0, Exactly = 1073741824, AtMost = -2147483648 }

    public interface IViewParent
    {
        IViewParent? Parent { get; }
        void RequestLayout() { }
    }

    /// <summary>Raised once per pass after the view tree of a window changed (attach, add/remove, visibility, layout).</summary>
    public class ViewTreeObserver : Java.Lang.Object
    {
        public event EventHandler? GlobalLayout;
        internal void DispatchGlobalLayout() => GlobalLayout?.Invoke(this, EventArgs.Empty);
    }

    public class View : Java.Lang.Object
    {
        internal const int DefaultHeight = 120;
        internal ViewGroup? ParentGroup;
        internal Window? AttachedWindow;
        bool _sized;
        ViewStates _visibility;
        bool _enabled = true, _selected, _pressed;
        ViewGroup.LayoutParams? _layoutParams;
        ViewTreeObserver? _observer;
        Dictionary<int, Java.Lang.Object?>? _keyedTags;
        IOnClickListener? _clickListener;
        int _scrollX, _scrollY;

        public View(Context context) { Context = context; }
        public View(Context context, IAttributeSet? attrs) : this(context, attrs, 0) { }
        public View(Context context, IAttributeSet? attrs, int defStyleAttr) : this(context, attrs, defStyleAttr, 0) { }
        public View(Context context, IAttributeSet? attrs, int defStyleAttr, int defStyleRes)
        {
            Context = context;
            if (attrs is XmlAttributeSet x) ReadAttributes(x);
        }
        protected View(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { Context = Application.Context; }

        void ReadAttributes(XmlAttributeSet a)
        {
            if (a.Android("id") is { } id) Id = ResourceTable.IdFromXml(id);
            _visibility = a.Android("visibility") switch { "gone" => ViewStates.Gone, "invisible" => ViewStates.Invisible, _ => ViewStates.Visible };
            if (a.Android("enabled") == "false") _enabled = false;
            if (a.Android("clickable") is { } c) Clickable = c == "true";
            if (a.Android("focusable") is { } f) Focusable = f == "true";
            if (a.Android("alpha") is { } alpha) Alpha = float.Parse(alpha, System.Globalization.CultureInfo.InvariantCulture);
            if (a.Android("tag") is { } tag) Tag = ResourceTable.Resolve(tag);
            if (a.Android("minHeight") is { } mh) MinimumHeight = (int)ResourceTable.ParseDimension(mh, Resources.DisplayMetrics);
            int Size(string? v) => v switch
            {
                null or "wrap_content" => ViewGroup.LayoutParams.WrapContent,
                "match_parent" or "fill_parent" => ViewGroup.LayoutParams.MatchParent,
                _ => (int)ResourceTable.ParseDimension(v, Resources.DisplayMetrics),
            };
            _layoutParams = new ViewGroup.LayoutParams(Size(a.Android("layout_width")), Size(a.Android("layout_height")));
        }

        public Context Context { get; }
        public Resources Resources => Context?.Resources ?? Resources.System;
        public int Id { get; set; } = -1;
        public Java.Lang.Object? Tag { get; set; }
        public Java.Lang.Object? GetTag(int key) => _keyedTags != null && _keyedTags.TryGetValue(key, out var v) ? v : null;
        /// <summary>
        /// Any int key is accepted; Android throws IllegalArgumentException for a key that is not
        /// an application resource id.
        /// </summary>
        public void SetTag(int key, Java.Lang.Object? tag) => (_keyedTags ??= new())[key] = tag;
        public bool IsInEditMode => false;

        public IViewParent? Parent => ParentGroup;
        public View RootView { get { View v = this; while (v.ParentGroup != null) v = v.ParentGroup; return v; } }
        public bool IsAttachedToWindow => AttachedWindow != null;
        public IBinder? WindowToken => AttachedWindow?.Token;
        public ViewTreeObserver ViewTreeObserver => RootView == this ? (_observer ??= new ViewTreeObserver()) : RootView.ViewTreeObserver;

        // ---- state ----
        public ViewStates Visibility
        {
            get => _visibility;
            set { if (_visibility != value) { _visibility = value; RequestLayout(); } }
        }
        /// <summary>
        /// Only visibility up the parent chain counts, so a visible detached root gives true;
        /// Android's isShown gives false for a view not attached to a window.
        /// </summary>
        public bool IsShown { get { for (View? v = this; v != null; v = v.ParentGroup) if (v._visibility != ViewStates.Visible) return false; return true; } }
        public virtual bool Enabled { get => _enabled; set => _enabled = value; }
        public virtual bool Selected { get => _selected; set => _selected = value; }
        public virtual bool Pressed { get => _pressed; set => _pressed = value; }
        public bool Clickable { get; set; }
        public bool Focusable { get; set; }
        public float Alpha { get; set; } = 1f;
        public float ScaleX { get; set; } = 1f;
        public float ScaleY { get; set; } = 1f;
        public float TranslationY { get; set; }
        public float PivotX { get; set; }
        public float PivotY { get; set; }

        // ---- background ----
        public Drawable? Background { get; set; }
        public void SetBackgroundColor(Color color) => Background = new ColorDrawable(color);
        public void SetBackgroundDrawable(Drawable? d) => Background = d;
        public void SetBackgroundResource(int resid) => Background = resid == 0 ? null : new ResourceDrawable(resid);

        // ---- size and layout (no measuring: declared sizes or fixed defaults) ----
        public ViewGroup.LayoutParams? LayoutParameters
        {
            get => _layoutParams;
            set { _layoutParams = value; RequestLayout(); }
        }
        public int MinimumHeight { get; private set; }
        public void SetMinimumHeight(int minHeight) { MinimumHeight = minHeight; RequestLayout(); }

        /// <summary>The declared height (match_parent: the parent's), at least the minimum; never 0 for a shown view.</summary>
        public int Height => Math.Max(MinimumHeight, Declared(_layoutParams?.Height ?? ViewGroup.LayoutParams.WrapContent, true));
        public int Width => Declared(_layoutParams?.Width ?? ViewGroup.LayoutParams.MatchParent, false);
        /// <summary>
        /// No measure pass runs: a fixed size is returned as is, match_parent takes the parent's
        /// size or else the screen's, and wrap_content gives 120 high and the screen width.
        /// Android's getWidth and getHeight report laid-out sizes, and 0 before layout.
        /// </summary>
        int Declared(int size, bool height)
        {
            if (size >= 0) return size;
            if (size == ViewGroup.LayoutParams.MatchParent)
                return ParentGroup != null ? (height ? ParentGroup.Height : ParentGroup.Width) : (height ? Resources.DisplayMetrics.HeightPixels : Resources.DisplayMetrics.WidthPixels);
            return height ? DefaultHeight : Resources.DisplayMetrics.WidthPixels;
        }
        public int MeasuredHeight { get; private set; }
        public int MeasuredWidth { get; private set; }
        public void Measure(int widthMeasureSpec, int heightMeasureSpec)
        {
            // Only Exactly is honoured; AtMost and Unspecified both keep the declared size, where
            // Android caps an AtMost measurement at the spec size.
            MeasuredWidth = MeasureSpec.GetMode(widthMeasureSpec) == MeasureSpecMode.Exactly ? MeasureSpec.GetSize(widthMeasureSpec) : Width;
            MeasuredHeight = MeasureSpec.GetMode(heightMeasureSpec) == MeasureSpecMode.Exactly ? MeasureSpec.GetSize(heightMeasureSpec) : Height;
        }
        public int Left => 0;
        /// <summary>
        /// Top stacks the heights of earlier non-gone siblings in a vertically stacking parent, so
        /// siblings 120 and 200 high give 320. Elsewhere it is 0, and margins and padding are
        /// ignored, unlike Android's laid-out positions.
        /// </summary>
        public int Top { get { int top = 0; if (ParentGroup != null) foreach (var c in ParentGroup.Children) { if (c == this) break; if (c.Visibility != ViewStates.Gone && ParentGroup.StacksVertically) top += c.Height; } return top; } }
        public int Right => Left + Width;
        public int Bottom => Top + Height;
        public int PaddingLeft { get; private set; }
        public int PaddingTop { get; private set; }
        public int PaddingRight { get; private set; }
        public int PaddingBottom { get; private set; }
        public void SetPadding(int left, int top, int right, int bottom) { PaddingLeft = left; PaddingTop = top; PaddingRight = right; PaddingBottom = bottom; }
        public void GetHitRect(Rect outRect) => outRect.Set(Left, Top, Right, Bottom);
        /// <summary>
        /// The whole view counts as visible, with no clipping by parents, scroll or screen; only
        /// IsShown decides the result.
        /// </summary>
        public bool GetLocalVisibleRect(Rect r) { r.Set(0, 0, Width, Height); return IsShown; }

        /// <summary>Schedules one layout pass of the window (GlobalLayout).</summary>
        public void RequestLayout() => AttachedWindow?.ScheduleLayout();
        /// <summary>
        /// No drawing happens, so these do nothing; Android schedules a redraw and a drawable-state
        /// update.
        /// </summary>
        public void Invalidate() { }
        public void RefreshDrawableState() { }

        protected virtual void OnAttachedToWindow() { }
        protected virtual void OnDetachedFromWindow() { }
        protected virtual void OnSizeChanged(int w, int h, int oldw, int oldh) { }
        protected virtual void OnFinishInflate() { }
        internal void FinishInflate() => OnFinishInflate();

        internal virtual void DispatchAttach(Window window)
        {
            AttachedWindow = window;
            OnAttachedToWindow();
            // OnSizeChanged fires once, at the first attach, with an old size of 0x0, and later
            // size changes never raise it. Android calls it after each layout that changes the
            // size.
            if (!_sized) { _sized = true; OnSizeChanged(Width, Height, 0, 0); }
        }
        internal virtual void DispatchDetach()
        {
            if (AttachedWindow?.Focused == this) AttachedWindow.Focused = null;
            OnDetachedFromWindow();
            AttachedWindow = null;
        }

        // ---- scrolling ----
        public int ScrollX => _scrollX;
        public int ScrollY => _scrollY;
        public event EventHandler<ScrollChangeEventArgs>? ScrollChange;
        public virtual void ScrollTo(int x, int y)
        {
            if (x == _scrollX && y == _scrollY) return;
            int ox = _scrollX, oy = _scrollY;
            _scrollX = x; _scrollY = y;
            ScrollChange?.Invoke(this, new ScrollChangeEventArgs(this, x, y, ox, oy));
        }

        // ---- click ----
        public event EventHandler? Click;
        public void SetOnClickListener(IOnClickListener? l) { _clickListener = l; Clickable = true; }
        /// <summary>A tap: runs the click listeners of an enabled view.</summary>
        public virtual bool PerformClick()
        {
            // A disabled view refuses the click; Android's performClick runs the click listener
            // regardless of the enabled state.
            if (!Enabled) return false;
            bool handled = Click != null || _clickListener != null;
            Click?.Invoke(this, EventArgs.Empty);
            _clickListener?.OnClick(this);
            return handled;
        }

        // ---- focus ----
        public event EventHandler<FocusChangeEventArgs>? FocusChange;
        public bool IsFocused => FocusOwner()?.Focused == this;
        public bool HasFocus { get { var f = FocusOwner()?.Focused; for (View? v = f; v != null; v = v.ParentGroup) if (v == this) return true; return false; } }
        FocusScope? FocusOwner() => AttachedWindow?.Scope ?? (RootView as ViewGroup)?.DetachedScope;
        public bool RequestFocus()
        {
            var scope = FocusOwner();
            // Focus is always granted, whatever Focusable, Enabled or visibility say, whereas
            // Android's requestFocus returns false for a view that cannot take focus. A detached
            // tree keeps its focus in a scope on its root group.
            if (scope == null) { if (RootView is ViewGroup g) scope = g.DetachedScope = new FocusScope(); else return false; }
            var old = scope.Focused;
            if (old == this) return true;
            scope.Focused = this;
            old?.FocusChange?.Invoke(old, new FocusChangeEventArgs(false));
            FocusChange?.Invoke(this, new FocusChangeEventArgs(true));
            return true;
        }
        public void ClearFocus()
        {
            var scope = FocusOwner();
            if (scope?.Focused != this) return;
            scope.Focused = null;
            FocusChange?.Invoke(this, new FocusChangeEventArgs(false));
        }
        public View? FindFocus() => FocusOwner()?.Focused;

        // ---- lookup ----
        public View? FindViewById(int id) => Find(v => v.Id == id);
        public T? FindViewById<T>(int id) where T : View
        {
            var v = FindViewById(id);
            if (v == null) return null;
            return v as T ?? throw new InvalidCastException($"View {ResourceTable.Describe(id)} is {v.GetType().FullName}, not {typeof(T).FullName}");
        }
        internal virtual View? Find(Func<View, bool> match) => match(this) ? this : null;

        public static View Inflate(Context context, int resource, ViewGroup? root) => LayoutInflater.From(context).Inflate(resource, root);

        public override string ToString() => $"{GetType().Name}#{(Id > 0 && ResourceTable.TryNameOf(Id, out var n) ? n.name : Id.ToString())}";

        public interface IOnClickListener { void OnClick(View? v); }

        public class FocusChangeEventArgs : EventArgs
        {
            public FocusChangeEventArgs(bool hasFocus) { HasFocus = hasFocus; }
            public bool HasFocus { get; }
        }

        public class ScrollChangeEventArgs : EventArgs
        {
            public ScrollChangeEventArgs(View v, int scrollX, int scrollY, int oldScrollX, int oldScrollY)
            { V = v; ScrollX = scrollX; ScrollY = scrollY; OldScrollX = oldScrollX; OldScrollY = oldScrollY; }
            public View V { get; }
            public int ScrollX { get; }
            public int ScrollY { get; }
            public int OldScrollX { get; }
            public int OldScrollY { get; }
        }

        public static class MeasureSpec
        {
            public static int MakeMeasureSpec(int size, MeasureSpecMode mode) => (size & 0x3FFFFFFF) | (int)mode;
            public static MeasureSpecMode GetMode(int spec) => (MeasureSpecMode)(spec & unchecked((int)0xC0000000));
            public static int GetSize(int spec) => spec & 0x3FFFFFFF;
        }
    }

    internal sealed class FocusScope { public View? Focused; }

    public class ViewGroup : View, IViewParent
    {
        internal readonly List<View> Children = new();
        internal FocusScope? DetachedScope;

        public ViewGroup(Context context) : base(context) { }
        public ViewGroup(Context context, IAttributeSet? attrs) : base(context, attrs) { }
        public ViewGroup(Context context, IAttributeSet? attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        public ViewGroup(Context context, IAttributeSet? attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }
        protected ViewGroup(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        internal virtual bool StacksVertically => false;

        public int ChildCount => Children.Count;
        public View? GetChildAt(int index) => index >= 0 && index < Children.Count ? Children[index] : null;
        public int IndexOfChild(View child) => Children.IndexOf(child);

        public virtual void AddView(View child) => AddView(child, -1);
        public void AddView(View child, LayoutParams lp) { child.LayoutParameters = lp; AddView(child, -1); }
        public void AddView(View child, int index, LayoutParams lp) { child.LayoutParameters = lp; AddView(child, index); }
        public virtual void AddView(View child, int index)
        {
            if (child.ParentGroup != null) throw new Java.Lang.IllegalStateException("The specified child already has a parent. You must call removeView() on the child's parent first.");
            child.ParentGroup = this;
            // An index past the end appends; Android throws IndexOutOfBoundsException for it.
            if (index < 0 || index > Children.Count) Children.Add(child); else Children.Insert(index, child);
            if (AttachedWindow != null) child.DispatchAttach(AttachedWindow);
            RequestLayout();
        }
        public virtual void RemoveView(View? child)
        {
            if (child == null || !Children.Remove(child)) return;
            if (child.AttachedWindow != null) child.DispatchDetach();
            child.ParentGroup = null;
            RequestLayout();
        }
        public virtual void RemoveAllViews() { foreach (var c in Children.ToList()) RemoveView(c); }

        internal override void DispatchAttach(Window window)
        {
            base.DispatchAttach(window);
            foreach (var c in Children.ToList()) if (c.AttachedWindow == null) c.DispatchAttach(window);
        }
        internal override void DispatchDetach()
        {
            foreach (var c in Children.ToList()) c.DispatchDetach();
            base.DispatchDetach();
        }
        internal override View? Find(Func<View, bool> match)
        {
            if (match(this)) return this;
            foreach (var c in Children.ToList()) if (c.Find(match) is { } found) return found;
            return null;
        }

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1, FillParent = -1, WrapContent = -2;
            public LayoutParams(int width, int height) { Width = width; Height = height; }
            public LayoutParams(LayoutParams source) : this(source.Width, source.Height) { }
            public int Width { get; set; }
            public int Height { get; set; }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height) { }
            public MarginLayoutParams(LayoutParams source) : base(source) { }
            public int LeftMargin { get; set; }
            public int TopMargin { get; set; }
            public int RightMargin { get; set; }
            public int BottomMargin { get; set; }
            public void SetMargins(int left, int top, int right, int bottom) { LeftMargin = left; TopMargin = top; RightMargin = right; BottomMargin = bottom; }
        }
    }

    /// <summary>An activity's window: a decor view holding the content frame (android:id/content).</summary>
    public class Window : Java.Lang.Object
    {
        readonly Activity _activity;
        bool _layoutScheduled;
        internal readonly FocusScope Scope = new();
        internal readonly IBinder Token = new WindowToken();

        internal Window(Activity activity)
        {
            _activity = activity;
            var full = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            DecorView = new Android.Widget.FrameLayout(activity) { LayoutParameters = full };
            Content = new Android.Widget.FrameLayout(activity) { Id = ResourceTable.ContentId, LayoutParameters = full };
            DecorView.AddView(Content);
        }

        public ViewGroup DecorView { get; }
        internal ViewGroup Content { get; }
        internal View? Focused { get => Scope.Focused; set => Scope.Focused = value; }
        public bool IsAttached { get; private set; }
        public View? CurrentFocus => Focused;

        public View? FindViewById(int id) => DecorView.FindViewById(id);
        public T? FindViewById<T>(int id) where T : View => DecorView.FindViewById<T>(id);
        public void SetContentView(View view) { Content.RemoveAllViews(); Content.AddView(view); }

        internal void Attach()
        {
            if (IsAttached) return;
            IsAttached = true;
            DecorView.DispatchAttach(this);
            ScheduleLayout();
        }
        internal void Detach()
        {
            if (!IsAttached) return;
            IsAttached = false;
            DecorView.DispatchDetach();
        }
        internal void ScheduleLayout()
        {
            if (_layoutScheduled || !IsAttached) return;
            _layoutScheduled = true;
            Looper.MainLooper.Post(() => { _layoutScheduled = false; if (IsAttached) DecorView.ViewTreeObserver.DispatchGlobalLayout(); });
        }
    }

    /// <summary>
    /// Builds view trees from the app's layout XML (Resources/layout/&lt;name&gt;.xml): each element becomes an instance of the
    /// class its tag names (framework short names, full .NET or Java-style names of the app's own controls, &lt;view class&gt;,
    /// &lt;include&gt;, &lt;merge&gt;), created through its (Context, IAttributeSet) constructor.
    /// </summary>
    public class LayoutInflater : Java.Lang.Object
    {
        static readonly ConcurrentDictionary<int, XDocument> Layouts = new();
        static Dictionary<string, Type>? _types;
        static bool _retried;
        static readonly string[] FrameworkNamespaces = { "Android.Widget", "Android.Views", "Android.Webkit" };

        internal LayoutInflater(Context context) { Context = context; }
        public Context Context { get; }

        public static LayoutInflater From(Context? context) => context is Activity a ? a.LayoutInflater : new LayoutInflater(context ?? Application.Context);
        public static LayoutInflater FromContext(Context? context) => From(context);

        public View Inflate(int resource, ViewGroup? root) => Inflate(resource, root, root != null);

        public View Inflate(int resource, ViewGroup? root, bool attachToRoot)
        {
            var doc = Layouts.GetOrAdd(resource, id =>
            {
                var path = ResourceTable.LayoutPath(id);
                if (!File.Exists(path)) throw new Resources.NotFoundException($"Layout {ResourceTable.Describe(id)} not found at {path}");
                return XDocument.Load(path);
            });
            var element = doc.Root!;
            if (element.Name.LocalName == "merge")
            {
                if (root == null || !attachToRoot) throw new InflateException("<merge /> can be used only with a valid ViewGroup root and attachToRoot=true");
                InflateChildren(element, root);
                return root;
            }
            var view = Create(element);
            if (view is ViewGroup g) InflateChildren(element, g);
            view.FinishInflate();
            if (root != null && view.LayoutParameters == null) view.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
            if (root != null && attachToRoot) { root.AddView(view); return root; }
            return view;
        }

        void InflateChildren(XElement element, ViewGroup parent)
        {
            foreach (var child in element.Elements())
            {
                switch (child.Name.LocalName)
                {
                    // The element is skipped; Android gives focus to the enclosing view.
                    case "requestFocus": continue;
                    case "include":
                        var layout = (string?)child.Attribute("layout") ?? throw new InflateException("<include> needs a layout");
                        var id = ResourceTable.IdOf("layout", layout.Substring(layout.IndexOf('/') + 1));
                        var before = parent.ChildCount;
                        var included = Inflate(id, parent, true);
                        var incAttrs = new XmlAttributeSet(child);
                        // Of the include's attributes, only android:id is applied, to the last
                        // child added. Android also applies the include's layout_width and
                        // layout_height to the included root.
                        if (parent.ChildCount > before && incAttrs.Android("id") is { } incId)
                            parent.GetChildAt(parent.ChildCount - 1)!.Id = ResourceTable.IdFromXml(incId);
                        continue;
                }
                var view = Create(child);
                if (view is ViewGroup g) InflateChildren(child, g);
                view.FinishInflate();
                parent.AddView(view);
            }
        }

        View Create(XElement element)
        {
            var name = element.Name.LocalName == "view" ? (string?)element.Attribute("class") ?? "View" : element.Name.LocalName;
            var type = ResolveType(name);
            var attrs = new XmlAttributeSet(element);
            var ctor = type.GetConstructor(new[] { typeof(Context), typeof(IAttributeSet) });
            if (ctor != null)
            {
                try { return (View)ctor.Invoke(new object[] { Context, attrs }); }
                catch (TargetInvocationException e) { throw new InflateException($"Error inflating class {name}: {e.InnerException?.Message}", e.InnerException!); }
            }
            var simple = type.GetConstructor(new[] { typeof(Context) }) ?? throw new InflateException($"{type.FullName} has no (Context[, IAttributeSet]) constructor");
            return (View)simple.Invoke(new object[] { Context });
        }

        static Type ResolveType(string name)
        {
            var types = TypeMap();
            if (!name.Contains('.'))
            {
                foreach (var ns in FrameworkNamespaces)
                    if (types.TryGetValue((ns + "." + name).ToLowerInvariant(), out var t)) return t;
            }
            var lower = name.ToLowerInvariant();
            foreach (var candidate in new[] { lower, lower.StartsWith("com.google.") ? lower.Substring(11) : null, lower.StartsWith("com.") ? lower.Substring(4) : null })
                if (candidate != null && types.TryGetValue(candidate, out var t)) return t;
            if (_types != null && !_retried) { _retried = true; _types = null; return ResolveType(name); }
            // A class no assembly holds (a bare layout container such as CardView or ConstraintLayout): a plain frame.
            Host.Warn($"layout tag <{name}> has no class here; inflated as FrameLayout");
            // Android throws an InflateException for a class it cannot find instead of
            // substituting one.
            return typeof(Android.Widget.FrameLayout);
        }

        static Dictionary<string, Type> TypeMap()
        {
            if (_types != null) return _types;
            var map = new Dictionary<string, Type>();
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (asm.IsDynamic) continue;
                Type[] all;
                try { all = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { all = e.Types.Where(t => t != null).ToArray()!; }
                foreach (var t in all)
                    if (typeof(View).IsAssignableFrom(t) && !t.IsAbstract && t.FullName != null)
                        map.TryAdd(t.FullName.Replace('+', '.').ToLowerInvariant(), t);
            }
            return _types = map;
        }
    }

    public class InflateException : Java.Lang.RuntimeException
    {
        public InflateException(string message) : base(message) { }
        /// <summary>
        /// The inner exception is dropped; Android's InflateException(String, Throwable) keeps it
        /// as the cause.
        /// </summary>
        public InflateException(string message, System.Exception inner) : base(message) { }
    }
}

namespace Android.Views.InputMethods
{
    public enum HideSoftInputFlags { None = 0, ImplicitOnly = 1, NotAlways = 2 }

    public class InputMethodManager : Java.Lang.Object
    {
        internal static InputMethodManager Instance { get; } = new();
        public bool IsKeyboardShown { get; private set; }
        /// <summary>
        /// Token and flags are ignored, so any call marks the keyboard hidden and returns the
        /// earlier state. Android acts only when the token belongs to the window holding the input
        /// connection.
        /// </summary>
        public bool HideSoftInputFromWindow(Android.OS.IBinder? windowToken, HideSoftInputFlags flags) { var was = IsKeyboardShown; IsKeyboardShown = false; return was; }
    }
}
