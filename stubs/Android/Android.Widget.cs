// Stand-in for Android.Widget: the widgets 007 uses, holding their state (text, checked, progress, selection, rows)
// and raising their events; adapters build their rows through GetView; toasts are recorded; PopupWindow is recorded.
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Database;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Java.Lang;

namespace Android.Widget
{
    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context) { }
        public FrameLayout(Context context, IAttributeSet? attrs) : base(context, attrs) { }
        public FrameLayout(Context context, IAttributeSet? attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        public FrameLayout(Context context, IAttributeSet? attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }
        protected FrameLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context) : base(context) { }
        public RelativeLayout(Context context, IAttributeSet? attrs) : base(context, attrs) { }
    }

    public enum Orientation { Horizontal = 0, Vertical = 1 }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context) { }
        public LinearLayout(Context context, IAttributeSet? attrs) : base(context, attrs)
        {
            if (attrs?.GetAttributeValue("http://schemas.android.com/apk/res/android", "orientation") == "vertical") Orientation = Orientation.Vertical;
        }
        public LinearLayout(Context context, IAttributeSet? attrs, int defStyleAttr) : this(context, attrs) { }
        public Orientation Orientation { get; set; }
        internal override bool StacksVertically => Orientation == Orientation.Vertical;

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(int width, int height, float weight) : base(width, height) { Weight = weight; }
            public float Weight { get; set; }
            public GravityFlags Gravity { get; set; }
        }
    }

    public class ScrollView : FrameLayout
    {
        public ScrollView(Context context) : base(context) { }
        public ScrollView(Context context, IAttributeSet? attrs) : base(context, attrs) { }
        public ScrollView(Context context, IAttributeSet? attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        /// <summary>
        /// In this stub SmoothScrollTo jumps straight to the position through ScrollTo, while
        /// Android animates the scroll over a short time.
        /// </summary>
        public void SmoothScrollTo(int x, int y) => ScrollTo(x, y);
    }

    public class HorizontalScrollView : FrameLayout
    {
        public HorizontalScrollView(Context context) : base(context) { }
        public HorizontalScrollView(Context context, IAttributeSet? attrs) : base(context, attrs) { }
        /// <summary>
        /// As in ScrollView here, the scroll happens at once through ScrollTo, with none of the
        /// animation Android gives SmoothScrollTo.
        /// </summary>
        public void SmoothScrollTo(int x, int y) => ScrollTo(x, y);
    }

    // ---- text ----

    public class TextView : View
    {
        ICharSequence? _text;

        public TextView(Context context) : base(context) { }
        public TextView(Context context, IAttributeSet? attrs) : this(context, attrs, 0) { }
        public TextView(Context context, IAttributeSet? attrs, int defStyleAttr) : this(context, attrs, defStyleAttr, 0) { }
        public TextView(Context context, IAttributeSet? attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
            if (attrs is XmlAttributeSet a)
            {
                if (a.Android("hint") is { } hint) Hint = ResourceTable.Resolve(hint);
                if (a.Android("textColor") is { } color && ResourceTable.Resolve(color).StartsWith("#")) CurrentTextColor = ResourceTable.ParseColor(color);
                if (a.Android("textSize") is { } size) TextSize = ResourceTable.ParseDimension(size, Resources.DisplayMetrics);
                if (a.Android("text") is { } text) SetText(new Java.Lang.String(ResourceTable.Resolve(text)), BufferType.Normal);
            }
        }
        protected TextView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public enum BufferType { Normal = 0, Spannable = 1, Editable = 2 }

        public event EventHandler<TextChangedEventArgs>? BeforeTextChanged;
        public event EventHandler<TextChangedEventArgs>? TextChanged;
        public event EventHandler<AfterTextChangedEventArgs>? AfterTextChanged;

        /// <summary>Every text change goes through the virtual SetText, as on Android.</summary>
        public string Text
        {
            get => _text?.ToString() ?? "";
            set => SetText(new Java.Lang.String(value ?? ""), BufferType.Normal);
        }
        public ICharSequence? TextFormatted
        {
            get => _text;
            set => SetText(value, BufferType.Normal);
        }
        public void SetText(string? text, BufferType type) => SetText(new Java.Lang.String(text ?? ""), type);
        public void SetText(int resid) => Text = Resources.GetString(resid);

        public virtual void SetText(ICharSequence? text, BufferType type)
        {
            var old = _text?.ToString() ?? "";
            var now = text?.ToString() ?? "";
            BeforeTextChanged?.Invoke(this, new TextChangedEventArgs(old, 0, old.Length, now.Length));
            _text = text ?? new Java.Lang.String("");
            TextChanged?.Invoke(this, new TextChangedEventArgs(now, 0, old.Length, now.Length));
            AfterTextChanged?.Invoke(this, new AfterTextChangedEventArgs(_text as IEditable ?? new SpannableStringBuilder(now)));
        }

        public int Length() => Text.Length;
        public string? Hint { get; set; }
        public string? Error { get; set; }
        /// <summary>
        /// The icon argument is ignored in this stub and only the message is kept, whereas Android
        /// shows the given drawable beside the error.
        /// </summary>
        public void SetError(string? error, Drawable? icon) => Error = error;
        public int CurrentTextColor { get; private set; } = unchecked((int)0xFF000000);
        public void SetTextColor(Color color) => CurrentTextColor = color.ToArgb();
        /// <summary>
        /// Only the list's default color is kept, so here the text color does not follow the view's
        /// state, while Android takes the color matching the current drawable state.
        /// </summary>
        public void SetTextColor(ColorStateList colors) => CurrentTextColor = colors.DefaultColor;
        public float TextSize { get; set; } = 28f;
        public Typeface? Typeface { get; set; }
        public void SetTypeface(Typeface? tf, TypefaceStyle style) => Typeface = tf == null ? Typeface.Create(Typeface.Default, style) : tf.Style == style ? tf : Typeface.Create(tf, style);
        public void SetTypeface(Typeface? tf) => Typeface = tf;
        public TextUtils.TruncateAt? Ellipsize { get; set; }
        public bool AllCaps { get; private set; }
        public void SetAllCaps(bool allCaps) => AllCaps = allCaps;
        public int MaxLines { get; private set; } = int.MaxValue;
        public void SetMaxLines(int maxLines) => MaxLines = maxLines;
        /// <summary>
        /// Empty in this stub, so no drawables are set, whereas Android places the four resources
        /// to the left of, above, to the right of and below the text.
        /// </summary>
        public void SetCompoundDrawablesWithIntrinsicBounds(int left, int top, int right, int bottom) { }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context) { Focusable = true; }
        public EditText(Context context, IAttributeSet? attrs) : base(context, attrs) { Focusable = true; }
        public EditText(Context context, IAttributeSet? attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { Focusable = true; }
        public EditText(Context context, IAttributeSet? attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { Focusable = true; }
        protected EditText(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { Focusable = true; }

        public int SelectionStart { get; private set; }
        public int SelectionEnd { get; private set; }
        /// <summary>
        /// Out-of-range indexes are accepted here. A negative index is kept and one past the end is
        /// cut to the text length, while Android's EditText throws IndexOutOfBoundsException in
        /// both cases.
        /// </summary>
        public void SetSelection(int index) { SelectionStart = SelectionEnd = Math.Min(index, Text.Length); }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context) { Clickable = true; }
        public Button(Context context, IAttributeSet? attrs) : base(context, attrs) { Clickable = true; }
        public Button(Context context, IAttributeSet? attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { Clickable = true; }
        public Button(Context context, IAttributeSet? attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { Clickable = true; }
        protected Button(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { Clickable = true; }
    }

    public class CompoundButton : Button
    {
        bool _checked;

        public CompoundButton(Context context) : base(context) { }
        public CompoundButton(Context context, IAttributeSet? attrs) : base(context, attrs)
        {
            _checked = attrs?.GetAttributeValue("http://schemas.android.com/apk/res/android", "checked") == "true";
        }
        public CompoundButton(Context context, IAttributeSet? attrs, int defStyleAttr) : this(context, attrs) { }
        protected CompoundButton(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public event EventHandler<CheckedChangeEventArgs>? CheckedChange;

        /// <summary>Raises CheckedChange only when the value changes.</summary>
        public bool Checked
        {
            get => _checked;
            set { if (_checked == value) return; _checked = value; CheckedChange?.Invoke(this, new CheckedChangeEventArgs(this, value)); }
        }
        public void Toggle() => Checked = !Checked;
        /// <summary>
        /// A disabled button returns false here without toggling, whereas Android's
        /// CompoundButton.performClick toggles and runs the click handling whether or not the view
        /// is enabled.
        /// </summary>
        public override bool PerformClick() { if (!Enabled) return false; Toggle(); return base.PerformClick(); }

        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(CompoundButton buttonView, bool isChecked) { ButtonView = buttonView; IsChecked = isChecked; }
            public CompoundButton ButtonView { get; }
            public bool IsChecked { get; }
        }
    }

    public class CheckBox : CompoundButton
    {
        public CheckBox(Context context) : base(context) { }
        public CheckBox(Context context, IAttributeSet? attrs) : base(context, attrs) { }
    }

    public class Switch : CompoundButton
    {
        public Switch(Context context) : base(context) { }
        public Switch(Context context, IAttributeSet? attrs) : base(context, attrs) { }
    }

    // ---- images and progress ----

    public class ImageView : View
    {
        public ImageView(Context context) : base(context) { }
        public ImageView(Context context, IAttributeSet? attrs) : base(context, attrs)
        {
            if (attrs?.GetAttributeValue("http://schemas.android.com/apk/res/android", "src") is { } src && src.StartsWith("@"))
            {
                var id = ResourceTable.IdOf(src.Substring(1, src.IndexOf('/') - 1), src.Substring(src.IndexOf('/') + 1));
                if (id != 0) Drawable = new ResourceDrawable(id);
            }
        }
        public ImageView(Context context, IAttributeSet? attrs, int defStyleAttr) : this(context, attrs) { }
        protected ImageView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public Drawable? Drawable { get; private set; }
        public ScaleType? CurrentScaleType { get; private set; }
        public void SetImageBitmap(Bitmap? bm) => Drawable = bm == null ? null : new BitmapDrawable(Resources, bm);
        public void SetImageDrawable(Drawable? drawable) => Drawable = drawable;
        public void SetImageResource(int resId) => Drawable = resId == 0 ? null : new ResourceDrawable(resId);
        public void SetScaleType(ScaleType scaleType) => CurrentScaleType = scaleType;

        public sealed class ScaleType : Java.Lang.Object
        {
            readonly string _name;
            ScaleType(string name) { _name = name; }
            public static ScaleType CenterCrop { get; } = new("CENTER_CROP");
            public static ScaleType CenterInside { get; } = new("CENTER_INSIDE");
            public static ScaleType FitCenter { get; } = new("FIT_CENTER");
            public override string ToString() => _name;
        }
    }

    public class ProgressBar : View
    {
        int _progress;
        public ProgressBar(Context context) : base(context) { }
        public ProgressBar(Context context, IAttributeSet? attrs) : base(context, attrs)
        {
            var a = attrs as XmlAttributeSet;
            if (a?.Android("max") is { } max) Max = int.Parse(max);
            if (a?.Android("progress") is { } p) _progress = int.Parse(p);
        }
        public ProgressBar(Context context, IAttributeSet? attrs, int defStyleAttr) : this(context, attrs) { }

        /// <summary>
        /// Lowering Max here leaves Progress above the new maximum until it is next set, whereas
        /// Android's setMax pulls the current progress down to the new maximum.
        /// </summary>
        public int Max { get; set; } = 100;
        public virtual int Progress
        {
            get => _progress;
            set => SetProgressCore(value, false);
        }
        internal virtual void SetProgressCore(int value, bool fromUser) => _progress = Math.Clamp(value, 0, Max);
    }

    public class SeekBar : ProgressBar
    {
        public SeekBar(Context context) : base(context) { }
        public SeekBar(Context context, IAttributeSet? attrs) : base(context, attrs) { }
        public SeekBar(Context context, IAttributeSet? attrs, int defStyleAttr) : base(context, attrs) { }

        public event EventHandler<ProgressChangedEventArgs>? ProgressChanged;

        /// <summary>Raises ProgressChanged only when the clamped value changes.</summary>
        internal override void SetProgressCore(int value, bool fromUser)
        {
            var old = Progress;
            base.SetProgressCore(value, fromUser);
            if (Progress != old) ProgressChanged?.Invoke(this, new ProgressChangedEventArgs(this, Progress, fromUser));
        }

        /// <summary>The driver's drag of the thumb to a value.</summary>
        internal void UserSetProgress(int value)
        {
            SetProgressCore(value, true);
        }

        public class ProgressChangedEventArgs : EventArgs
        {
            public ProgressChangedEventArgs(SeekBar seekBar, int progress, bool fromUser) { SeekBar = seekBar; Progress = progress; FromUser = fromUser; }
            public SeekBar SeekBar { get; }
            public int Progress { get; }
            public bool FromUser { get; }
        }
    }

    public class DatePicker : FrameLayout
    {
        public DatePicker(Context context) : base(context) { }
        public DatePicker(Context context, IAttributeSet? attrs) : base(context, attrs) { }
        /// <summary>
        /// MinDate and MaxDate are only stored in this stub, so UpdateDate accepts dates outside
        /// them, while Android keeps the picker's date within that range.
        /// </summary>
        public long MinDate { get; set; }
        public long MaxDate { get; set; } = long.MaxValue;
        public int Year { get; private set; } = DateTime.Today.Year;
        public int Month { get; private set; } = DateTime.Today.Month - 1;
        public int DayOfMonth { get; private set; } = DateTime.Today.Day;
        public DateTime DateTime => new DateTime(Year, Month + 1, DayOfMonth);
        public void UpdateDate(int year, int month, int dayOfMonth) { Year = year; Month = month; DayOfMonth = dayOfMonth; }
    }

    // ---- adapters ----

    public interface IAdapter
    {
        int Count { get; }
        Java.Lang.Object? GetItem(int position);
        long GetItemId(int position);
        View? GetView(int position, View? convertView, ViewGroup? parent);
        int GetItemViewType(int position) => 0;
        int ViewTypeCount => 1;
        bool HasStableIds => false;
        bool IsEmpty => Count == 0;
        void RegisterDataSetObserver(DataSetObserver? observer);
        void UnregisterDataSetObserver(DataSetObserver? observer);
    }

    public interface IListAdapter : IAdapter
    {
        bool AreAllItemsEnabled() => true;
        bool IsEnabled(int position) => true;
    }

    public interface ISpinnerAdapter : IAdapter
    {
        View? GetDropDownView(int position, View? convertView, ViewGroup? parent) => GetView(position, convertView, parent);
    }

    public abstract class BaseAdapter : Java.Lang.Object, IListAdapter, ISpinnerAdapter
    {
        readonly List<DataSetObserver> _observers = new();

        protected BaseAdapter() { }
        protected BaseAdapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public abstract int Count { get; }
        public abstract Java.Lang.Object? GetItem(int position);
        public abstract long GetItemId(int position);
        public abstract View? GetView(int position, View? convertView, ViewGroup? parent);
        public virtual int GetItemViewType(int position) => 0;
        public virtual int ViewTypeCount => 1;
        public virtual bool HasStableIds => false;
        public virtual bool IsEmpty => Count == 0;
        public virtual bool AreAllItemsEnabled() => true;
        public virtual bool IsEnabled(int position) => true;
        public virtual View? GetDropDownView(int position, View? convertView, ViewGroup? parent) => GetView(position, convertView, parent);

        public virtual void RegisterDataSetObserver(DataSetObserver? observer) { if (observer != null) lock (_observers) _observers.Add(observer); }
        public virtual void UnregisterDataSetObserver(DataSetObserver? observer) { if (observer != null) lock (_observers) _observers.Remove(observer); }

        /// <summary>Tells every registered observer (the lists showing this adapter) that the data changed.</summary>
        public virtual void NotifyDataSetChanged() { foreach (var o in Observers()) o.OnChanged(); }
        public virtual void NotifyDataSetInvalidated() { foreach (var o in Observers()) o.OnInvalidated(); }
        DataSetObserver[] Observers() { lock (_observers) return _observers.ToArray(); }
    }

    public abstract class BaseAdapter<T> : BaseAdapter
    {
        protected BaseAdapter() { }
        protected BaseAdapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public abstract T this[int position] { get; }
        public override Java.Lang.Object? GetItem(int position) => this[position] switch { null => null, Java.Lang.Object o => o, var v => new JavaObjectBox(v) };
    }

    internal sealed class JavaObjectBox : Java.Lang.Object { public JavaObjectBox(object value) : base(value) { } }

    /// <summary>
    /// A list bound to an adapter. Rows are built through GetView for every position (no recycling beyond reusing the row
    /// of the same position and type); a window of visible rows is kept for the scroll position.
    /// </summary>
    public abstract class AdapterView : ViewGroup
    {
        internal const int VisibleRows = 8;
        readonly Observer _observer;
        IAdapter? _bound;
        int _selected = -1;
        readonly List<int> _types = new();

        protected AdapterView(Context context) : base(context) { _observer = new Observer(this); }
        protected AdapterView(Context context, IAttributeSet? attrs) : base(context, attrs) { _observer = new Observer(this); }
        protected AdapterView(Context context, IAttributeSet? attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { _observer = new Observer(this); }
        protected AdapterView(Context context, IAttributeSet? attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { _observer = new Observer(this); }
        protected AdapterView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { _observer = new Observer(this); }

        internal abstract IAdapter? RawAdapter { get; }

        public event EventHandler<ItemClickEventArgs>? ItemClick;
        public event EventHandler<ItemSelectedEventArgs>? ItemSelected;

        public int Count => RawAdapter?.Count ?? 0;
        public int FirstVisiblePosition { get; internal set; }
        public int LastVisiblePosition => Math.Min(Count, FirstVisiblePosition + VisibleRows) - 1;
        public int SelectedItemPosition => _selected;
        public Java.Lang.Object? SelectedItem => _selected >= 0 && _selected < Count ? RawAdapter!.GetItem(_selected) : null;
        public Java.Lang.Object? GetItemAtPosition(int position) => RawAdapter?.GetItem(position);

        public virtual void SetSelection(int position)
        {
            if (position == _selected) return;
            _selected = position;
            if (position >= 0 && position < Count) ItemSelected?.Invoke(this, new ItemSelectedEventArgs(this, GetRow(position), position, RawAdapter!.GetItemId(position)));
        }

        /// <summary>Called by the Adapter setters of subclasses.</summary>
        internal void Bind(IAdapter? adapter)
        {
            if (_bound == adapter) return;
            _bound?.UnregisterDataSetObserver(_observer);
            _bound = adapter;
            adapter?.RegisterDataSetObserver(_observer);
            Rebuild();
        }

        /// <summary>Builds one row per adapter position.</summary>
        internal void Rebuild()
        {
            var adapter = RawAdapter;
            var old = Children.ToList();
            int count = adapter?.Count ?? 0;
            var rows = new List<View>();
            for (int i = 0; i < count; i++)
            {
                int type = adapter!.GetItemViewType(i);
                var convert = i < old.Count && i < _types.Count && _types[i] == type ? old[i] : null;
                if (convert != null) { RemoveView(convert); }
                var row = adapter.GetView(i, convert, this) ?? new View(Context);
                if (row.ParentGroup != null && row.ParentGroup != this) ((ViewGroup)row.ParentGroup).RemoveView(row);
                rows.Add(row);
                if (i < _types.Count) _types[i] = type; else _types.Add(type);
            }
            foreach (var c in Children.ToList()) RemoveView(c);
            foreach (var r in rows) if (r.ParentGroup == null) AddView(r); 
            if (_types.Count > count) _types.RemoveRange(count, _types.Count - count);
            if (FirstVisiblePosition > Math.Max(0, count - 1)) FirstVisiblePosition = Math.Max(0, count - 1);
        }

        public View? GetRow(int position) => GetChildAt(position);

        /// <summary>A tap on row N.</summary>
        public virtual bool PerformItemClick(View? view, int position, long id)
        {
            if (ItemClick == null) return false;
            ItemClick.Invoke(this, new ItemClickEventArgs(this, view ?? GetRow(position)!, position, id));
            return true;
        }

        sealed class Observer : DataSetObserver
        {
            readonly AdapterView _owner;
            public Observer(AdapterView owner) { _owner = owner; }
            public override void OnChanged() => _owner.Rebuild();
            public override void OnInvalidated() => _owner.Rebuild();
        }

        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(AdapterView parent, View view, int position, long id) { Parent = parent; View = view; Position = position; Id = id; }
            public AdapterView Parent { get; }
            public View View { get; }
            public int Position { get; }
            public long Id { get; }
        }
        public class ItemSelectedEventArgs : EventArgs
        {
            public ItemSelectedEventArgs(AdapterView parent, View? view, int position, long id) { Parent = parent; View = view; Position = position; Id = id; }
            public AdapterView Parent { get; }
            public View? View { get; }
            public int Position { get; }
            public long Id { get; }
        }
    }

    public abstract class AdapterView<T> : AdapterView where T : IAdapter
    {
        protected AdapterView(Context context) : base(context) { }
        protected AdapterView(Context context, IAttributeSet? attrs) : base(context, attrs) { }
        protected AdapterView(Context context, IAttributeSet? attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected AdapterView(Context context, IAttributeSet? attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }
        protected AdapterView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public abstract T Adapter { get; set; }
        internal override IAdapter? RawAdapter => Adapter;
    }

    public enum ScrollState { Idle = 0, TouchScroll = 1, Fling = 2 }

    public abstract class AbsListView : AdapterView<IListAdapter>
    {
        IListAdapter? _adapter;

        protected AbsListView(Context context) : base(context) { }
        protected AbsListView(Context context, IAttributeSet? attrs) : base(context, attrs) { }
        protected AbsListView(Context context, IAttributeSet? attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected AbsListView(Context context, IAttributeSet? attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }
        protected AbsListView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public override IListAdapter Adapter { get => _adapter!; set { _adapter = value; Bind(value); } }

        public event EventHandler<ScrollStateChangedEventArgs>? ScrollStateChanged;

        public override void SetSelection(int position) { base.SetSelection(position); ScrollToRow(position); }

        /// <summary>Moves the visible window so that the row is shown, raising the scroll events a fling would.</summary>
        internal void ScrollToRow(int position)
        {
            int first = Math.Clamp(position - VisibleRows + 1, 0, Math.Max(0, Count - 1));
            if (position < FirstVisiblePosition) first = Math.Max(0, position);
            else if (position <= LastVisiblePosition) first = FirstVisiblePosition;
            ScrollStateChanged?.Invoke(this, new ScrollStateChangedEventArgs(this, ScrollState.TouchScroll));
            FirstVisiblePosition = first;
            ScrollStateChanged?.Invoke(this, new ScrollStateChangedEventArgs(this, ScrollState.Idle));
        }

        public class ScrollStateChangedEventArgs : EventArgs
        {
            public ScrollStateChangedEventArgs(AbsListView view, ScrollState scrollState) { View = view; ScrollState = scrollState; }
            public AbsListView View { get; }
            public ScrollState ScrollState { get; }
        }
    }

    public class ListView : AbsListView
    {
        public ListView(Context context) : base(context) { }
        public ListView(Context context, IAttributeSet? attrs) : base(context, attrs) { }
        public ListView(Context context, IAttributeSet? attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        public ListView(Context context, IAttributeSet? attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }
        protected ListView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        internal override bool StacksVertically => true;
        public override IListAdapter Adapter { get => base.Adapter; set => base.Adapter = value; }
    }

    public class GridView : AbsListView
    {
        public GridView(Context context) : base(context) { }
        public GridView(Context context, IAttributeSet? attrs) : base(context, attrs) { }
        public int NumColumns { get; set; } = 1;
    }

    public abstract class AbsSpinner : AdapterView<ISpinnerAdapter>
    {
        ISpinnerAdapter? _adapter;
        protected AbsSpinner(Context context) : base(context) { }
        protected AbsSpinner(Context context, IAttributeSet? attrs) : base(context, attrs) { }
        public override ISpinnerAdapter Adapter { get => _adapter!; set { _adapter = value; Bind(value); if (value?.Count > 0 && SelectedItemPosition < 0) SetSelection(0); } }
    }

    public class Spinner : AbsSpinner
    {
        public Spinner(Context context) : base(context) { }
        public Spinner(Context context, IAttributeSet? attrs) : base(context, attrs) { }
    }

    // ---- windows ----

    public class Toast : Java.Lang.Object
    {
        Toast(Context context, string? text, ToastLength duration) { Context = context; Text = text; Duration = duration; }
        public Context Context { get; }
        public string? Text { get; private set; }
        public ToastLength Duration { get; set; }
        public GravityFlags Gravity { get; private set; }
        public static Toast MakeText(Context context, string? text, ToastLength duration) => new(context, text, duration);
        /// <summary>
        /// The x and y offsets are ignored in this stub and only the gravity is kept, whereas
        /// Android shifts the toast by them.
        /// </summary>
        public void SetGravity(GravityFlags gravity, int xOffset, int yOffset) => Gravity = gravity;
        /// <summary>Records the toast (Host.Toasts).</summary>
        public void Show() { lock (Host.Toasts) Host.Toasts.Add(Text ?? ""); }
    }

    public enum ToastLength { Short = 0, Long = 1 }

    /// <summary>A floating window over an anchor; shown popups are kept in Host.Popups until dismissed.</summary>
    public class PopupWindow : Java.Lang.Object
    {
        public PopupWindow(View? contentView, int width, int height) { ContentView = contentView; Width = width; Height = height; }

        public View? ContentView { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public float Elevation { get; set; }
        public bool Focusable { get; set; }
        public bool OutsideTouchable { get; set; }
        public bool IsShowing { get; private set; }
        public Drawable? Background { get; private set; }
        public void SetBackgroundDrawable(Drawable? background) => Background = background;
        /// <summary>
        /// Gravity, x and y are ignored here and the popup is only marked as shown, whereas Android
        /// places the window at that spot over the parent. Android also returns without showing
        /// when there is no content view, while this stub shows the popup anyway.
        /// </summary>
        public void ShowAtLocation(View parent, GravityFlags gravity, int x, int y) => Showing(parent);
        void Showing(View anchor)
        {
            if (IsShowing) return;
            IsShowing = true;
            Host.Popups.Add(this);
            if (ContentView != null && ContentView.AttachedWindow == null && anchor.AttachedWindow is { } window) ContentView.DispatchAttach(window);
        }
        public virtual void Dismiss()
        {
            if (!IsShowing) return;
            IsShowing = false;
            Host.Popups.Remove(this);
            if (ContentView?.AttachedWindow != null) ContentView.DispatchDetach();
        }
    }
}
