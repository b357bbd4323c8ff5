// Stand-in for AndroidX.RecyclerView.Widget: a RecyclerView that creates and binds one holder per adapter position
// (on the next layout pass, reusing the holder of the same position and type), layout managers that report the visible
// window, scroll listeners, item decorations.
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace AndroidX.RecyclerView.Widget
{
    public class RecyclerView : ViewGroup
    {
        public const int ScrollStateIdle = 0, ScrollStateDragging = 1, ScrollStateSettling = 2;
        public const int NoPosition = -1;
        /// <summary>
        /// The visible window is a fixed count of eight rows here, whereas the real RecyclerView
        /// works out which rows are visible from measured child sizes and the widget's height.
        /// </summary>
        internal const int VisibleRows = 8;

        Adapter? _adapter;
        LayoutManager? _layout;
        readonly List<OnScrollListener> _scrollListeners = new();
        readonly List<ItemDecoration> _decorations = new();
        readonly List<ViewHolder> _holders = new();
        bool _layoutPending;
        internal int FirstVisible;

        public RecyclerView(Context context) : base(context) { }
        public RecyclerView(Context context, IAttributeSet? attrs) : base(context, attrs) { }
        public RecyclerView(Context context, IAttributeSet? attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected RecyclerView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public bool HasFixedSize { get; set; }

        public Adapter? GetAdapter() => _adapter;
        public void SetAdapter(Adapter? adapter)
        {
            _adapter?.Views.Remove(this);
            _adapter = adapter;
            adapter?.Views.Add(this);
            foreach (var h in _holders) RemoveView(h.ItemView);
            _holders.Clear();
            FirstVisible = 0;
            ScheduleLayout();
        }
        public LayoutManager? GetLayoutManager() => _layout;
        public void SetLayoutManager(LayoutManager? layout) { _layout = layout; if (layout != null) layout.Owner = this; ScheduleLayout(); }
        /// <summary>
        /// Decorations are only stored in this stub, and nothing draws them or applies their
        /// offsets; the real widget calls each decoration's drawing and offset methods on every
        /// layout and draw.
        /// </summary>
        public void AddItemDecoration(ItemDecoration decor) => _decorations.Add(decor);
        public void AddOnScrollListener(OnScrollListener listener) => _scrollListeners.Add(listener);

        internal int ItemCount => _adapter?.ItemCount ?? 0;
        internal int LastVisible => Math.Min(ItemCount, FirstVisible + VisibleRows) - 1;

        public void ScrollToPosition(int position) => ScrollWindowTo(position, fling: false);

        /// <summary>Moves the visible window so the position is shown, telling the scroll listeners.</summary>
        internal void ScrollWindowTo(int position, bool fling)
        {
            int count = ItemCount;
            if (count == 0) return;
            position = Math.Clamp(position, 0, count - 1);
            int first = FirstVisible;
            if (position < first) first = position;
            else if (position > LastVisible) first = Math.Max(0, position - VisibleRows + 1);
            int dy = (first - FirstVisible) * DefaultHeight;
            // Both state changes reach listeners within this one call, and Settling is never
            // reported, whereas a real fling passes through Settling over later frames before
            // Idle.
            if (fling) SetScrollState(ScrollStateDragging);
            FirstVisible = first;
            foreach (var l in _scrollListeners.ToList()) l.OnScrolled(this, 0, dy);
            if (fling) SetScrollState(ScrollStateIdle);
        }

        void SetScrollState(int state)
        {
            foreach (var l in _scrollListeners.ToList()) l.OnScrollStateChanged(this, state);
        }

        public ViewHolder? FindViewHolderForAdapterPosition(int position) => _holders.FirstOrDefault(h => h.AdapterPosition == position);

        /// <summary>Runs a pending layout pass now (before the driver acts on rows).</summary>
        internal void EnsureLayout() { if (_layoutPending) { _layoutPending = false; LayoutChildren(); } }

        internal void ScheduleLayout()
        {
            if (_layoutPending) return;
            _layoutPending = true;
            Looper.MainLooper.Post(EnsureLayout);
        }

        /// <summary>One holder per position: the previous holder of the same position and type is rebound, others are created.</summary>
        internal void LayoutChildren()
        {
            var adapter = _adapter;
            if (adapter == null || _layout == null) return;
            int count = adapter.ItemCount;
            var old = _holders.ToList();
            _holders.Clear();
            // Every adapter position gets a bound holder that stays attached, unlike the real
            // widget, which binds only the rows in or near view and recycles the others through a
            // pool.
            for (int i = 0; i < count; i++)
            {
                int type = adapter.GetItemViewType(i);
                var holder = i < old.Count && old[i] != null && old[i].ItemViewType == type ? old[i] : null;
                if (holder == null)
                {
                    holder = adapter.OnCreateViewHolder(this, type);
                    holder.ItemViewType = type;
                }
                else old[i] = null!;
                holder.AdapterPosition = i;
                holder.Owner = this;
                adapter.OnBindViewHolder(holder, i);
                _holders.Add(holder);
            }
            foreach (var h in old) if (h != null && h.ItemView.ParentGroup == this) { RemoveView(h.ItemView); h.AdapterPosition = NoPosition; }
            for (int i = 0; i < _holders.Count; i++)
            {
                var v = _holders[i].ItemView;
                if (v.ParentGroup == this && IndexOfChild(v) == i) continue;
                if (v.ParentGroup is ViewGroup p) p.RemoveView(v);
                AddView(v, i);
            }
            if (FirstVisible > Math.Max(0, count - 1)) FirstVisible = Math.Max(0, count - 1);
        }

        internal override bool StacksVertically => true;

        public abstract class Adapter : Java.Lang.Object
        {
            internal readonly List<RecyclerView> Views = new();
            protected Adapter() { }
            protected Adapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

            public abstract int ItemCount { get; }
            public abstract ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType);
            public abstract void OnBindViewHolder(ViewHolder holder, int position);
            public virtual int GetItemViewType(int position) => 0;

            void Changed() { foreach (var v in Views.ToList()) v.ScheduleLayout(); }
            public void NotifyDataSetChanged() => Changed();
        }

        public abstract class ViewHolder : Java.Lang.Object
        {
            internal RecyclerView? Owner;
            protected ViewHolder(View itemView) { ItemView = itemView ?? throw new Java.Lang.IllegalArgumentException("itemView may not be null"); }
            protected ViewHolder(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { ItemView = null!; }

            public View ItemView { get; }
            public int AdapterPosition { get; internal set; } = NoPosition;
            public int ItemViewType { get; internal set; }
        }

        public abstract class LayoutManager : Java.Lang.Object
        {
            internal RecyclerView? Owner;
            protected LayoutManager() { }
            protected LayoutManager(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
            public virtual bool CanScrollVertically() => true;
            public int ItemCount => Owner?.ItemCount ?? 0;
        }

        public abstract class ItemDecoration : Java.Lang.Object
        {
            protected ItemDecoration() { }
        }

        public abstract class OnScrollListener : Java.Lang.Object
        {
            protected OnScrollListener() { }
            protected OnScrollListener(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
            public virtual void OnScrollStateChanged(RecyclerView recyclerView, int newState) { }
            public virtual void OnScrolled(RecyclerView recyclerView, int dx, int dy) { }
        }
    }

    public class LinearLayoutManager : RecyclerView.LayoutManager
    {
        public const int Horizontal = 0, Vertical = 1;

        public LinearLayoutManager(Context context) : this(context, Vertical, false) { }
        /// <summary>
        /// The reverseLayout argument is ignored in this stub, unlike the real LinearLayoutManager,
        /// which lays items out from the end when it is true.
        /// </summary>
        public LinearLayoutManager(Context context, int orientation, bool reverseLayout) { Orientation = orientation; }
        public LinearLayoutManager(Context context, IAttributeSet? attrs, int defStyleAttr, int defStyleRes) { Orientation = Vertical; }
        protected LinearLayoutManager(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { Orientation = Vertical; }

        public int Orientation { get; set; }
        public override bool CanScrollVertically() => Orientation == Vertical;

        public int FindFirstVisibleItemPosition() => ItemCount == 0 ? RecyclerView.NoPosition : Owner!.FirstVisible;
        public int FindLastVisibleItemPosition() => ItemCount == 0 ? RecyclerView.NoPosition : Owner!.LastVisible;
    }

    public class GridLayoutManager : LinearLayoutManager
    {
        public GridLayoutManager(Context context, int spanCount) : base(context) { SpanCount = spanCount; }
        public GridLayoutManager(Context context, int spanCount, int orientation, bool reverseLayout) : base(context, orientation, reverseLayout) { SpanCount = spanCount; }
        public GridLayoutManager(Context context, IAttributeSet? attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { SpanCount = 1; }
        protected GridLayoutManager(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { SpanCount = 1; }

        public int SpanCount { get; set; }
        SpanSizeLookup? _lookup;
        /// <summary>
        /// The lookup is stored but never consulted, and SpanCount does not change the visible
        /// window either; the real GridLayoutManager uses both to place items in columns.
        /// </summary>
        public void SetSpanSizeLookup(SpanSizeLookup? lookup) => _lookup = lookup;

        public abstract class SpanSizeLookup : Java.Lang.Object
        {
            protected SpanSizeLookup() { }
            protected SpanSizeLookup(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
            public abstract int GetSpanSize(int position);
        }
    }

    public class DividerItemDecoration : RecyclerView.ItemDecoration
    {
        public const int Horizontal = 0, Vertical = 1;
        /// <summary>
        /// This decoration ignores its arguments and draws nothing, whereas the real
        /// DividerItemDecoration draws a divider between rows in the given orientation.
        /// </summary>
        public DividerItemDecoration(Context context, int orientation) { }
    }
}
