// Stand-in for AndroidX.Fragment.App (Fragment, FragmentManager and its transactions with a back stack,
// FragmentActivity, the fragment pager adapters), AndroidX.AppCompat (AppCompatActivity, ActionBar, SwitchCompat)
// and AndroidX.ViewPager (ViewPager, PagerAdapter).
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Database;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace AndroidX.Fragment.App
{
    internal enum FragmentState { None, Created, ViewCreated, Started, Resumed }

    public class Fragment : Java.Lang.Object
    {
        internal FragmentState State;
        internal FragmentManager? Manager;
        internal FragmentManager? Child;
        internal int ContainerId;

        public Fragment() { }
        public Fragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public FragmentActivity? Activity { get; internal set; }
        public Context? Context => Activity;
        public Resources Resources => (Activity ?? (Context)Android.App.Application.Context).Resources;
        public FragmentManager? FragmentManager => Manager;
        /// <summary>
        /// Reads Activity with a null-forgiving operator, so calling this before the fragment is
        /// attached gives a NullReferenceException in this stub, where AndroidX throws
        /// IllegalStateException.
        /// </summary>
        public FragmentManager ChildFragmentManager => Child ??= new FragmentManager(Activity!, this);
        public View? View { get; internal set; }
        public Bundle? Arguments { get; set; }
        public string? Tag { get; internal set; }
        public int Id => ContainerId;
        public bool IsAdded => Manager != null && State != FragmentState.None;
        public bool IsHidden { get; internal set; }
        public bool IsVisible => IsAdded && !IsHidden && View != null && View.IsAttachedToWindow && View.Visibility == ViewStates.Visible;
        public bool IsResumed => State == FragmentState.Resumed;
        public bool IsDetached { get; internal set; }
        public bool IsRemoving { get; internal set; }

        public FragmentActivity RequireActivity() => Activity ?? throw new Java.Lang.IllegalStateException($"Fragment {this} not attached to an activity.");
        public void StartActivity(Intent intent) => RequireActivity().StartActivity(intent);

        public virtual void OnAttach(Context context) { }
        public virtual void OnCreate(Bundle? savedInstanceState) { }
        public virtual View? OnCreateView(LayoutInflater inflater, ViewGroup? container, Bundle? savedInstanceState) => null;
        public virtual void OnViewCreated(View view, Bundle? savedInstanceState) { }
        public virtual void OnActivityCreated(Bundle? savedInstanceState) { }
        public virtual void OnStart() { }
        public virtual void OnResume() { }
        public virtual void OnPause() { }
        public virtual void OnStop() { }
        public virtual void OnDestroyView() { }
        public virtual void OnDestroy() { }
        public virtual void OnDetach() { }
        public virtual void OnLowMemory() { }
        public virtual void OnHiddenChanged(bool hidden) { }
        public virtual void OnActivityResult(int requestCode, int resultCode, Intent? data) { }

        public override string ToString() => $"{GetType().Name}{(Tag != null ? " (" + Tag + ")" : "")}";
    }

    /// <summary>The fragments of an activity (or of a parent fragment): transactions run from the UI loop, back stack kept.</summary>
    public class FragmentManager : Java.Lang.Object
    {
        internal readonly FragmentActivity Host;
        internal readonly Fragment? ParentFragment;
        internal readonly List<Fragment> Added = new();
        internal readonly List<List<FragmentTransaction.Op>> BackStack = new();
        int _nextId;

        internal FragmentManager(FragmentActivity host, Fragment? parent) { Host = host; ParentFragment = parent; }

        public IList<Fragment> Fragments => Added.ToList();
        public int BackStackEntryCount => BackStack.Count;

        public FragmentTransaction BeginTransaction() => new(this);
        public Fragment? FindFragmentByTag(string? tag) => Added.LastOrDefault(f => f.Tag == tag) ?? Detached.LastOrDefault(f => f.Tag == tag);
        internal readonly List<Fragment> Detached = new();

        public void PopBackStack() => Looper.MainLooper.Post(() => PopBackStackImmediate());
        public bool PopBackStackImmediate()
        {
            if (BackStack.Count == 0) return false;
            var ops = BackStack[^1];
            BackStack.RemoveAt(BackStack.Count - 1);
            for (int i = ops.Count - 1; i >= 0; i--) Undo(ops[i]);
            return true;
        }

        internal int NextId() => ++_nextId;

        internal void Execute(List<FragmentTransaction.Op> ops, bool addToBackStack)
        {
            if (Host.IsDestroyed) return;
            foreach (var op in ops)
            {
                switch (op.Kind)
                {
                    case FragmentTransaction.OpKind.Add: Add(op.Fragment, op.ContainerId, op.Tag); break;
                    case FragmentTransaction.OpKind.Replace:
                        op.Removed = Added.Where(f => f.ContainerId == op.ContainerId && f != op.Fragment).ToList();
                        foreach (var f in op.Removed) Remove(f, keep: addToBackStack);
                        Add(op.Fragment, op.ContainerId, op.Tag);
                        break;
                    case FragmentTransaction.OpKind.Remove: Remove(op.Fragment, keep: addToBackStack); break;
                    case FragmentTransaction.OpKind.Hide: SetHidden(op.Fragment, true); break;
                    case FragmentTransaction.OpKind.Show: SetHidden(op.Fragment, false); break;
                    case FragmentTransaction.OpKind.Detach: Remove(op.Fragment, keep: true); op.Fragment.IsDetached = true; break;
                    case FragmentTransaction.OpKind.Attach: op.Fragment.IsDetached = false; Add(op.Fragment, op.Fragment.ContainerId, op.Fragment.Tag); break;
                }
            }
            if (addToBackStack) BackStack.Add(ops);
        }

        void Undo(FragmentTransaction.Op op)
        {
            switch (op.Kind)
            {
                case FragmentTransaction.OpKind.Add: Remove(op.Fragment, keep: false); break;
                case FragmentTransaction.OpKind.Replace:
                    Remove(op.Fragment, keep: false);
                    foreach (var f in op.Removed ?? new()) Add(f, f.ContainerId, f.Tag);
                    break;
                case FragmentTransaction.OpKind.Remove: Add(op.Fragment, op.ContainerId, op.Tag); break;
                case FragmentTransaction.OpKind.Hide: SetHidden(op.Fragment, false); break;
                case FragmentTransaction.OpKind.Show: SetHidden(op.Fragment, true); break;
                case FragmentTransaction.OpKind.Detach: op.Fragment.IsDetached = false; Add(op.Fragment, op.Fragment.ContainerId, op.Fragment.Tag); break;
                case FragmentTransaction.OpKind.Attach: Remove(op.Fragment, keep: true); op.Fragment.IsDetached = true; break;
            }
        }

        ViewGroup? Container(int id)
        {
            if (id == 0) return null;
            var root = ParentFragment != null ? ParentFragment.View : Host.Window.DecorView;
            return root?.FindViewById(id) as ViewGroup
                ?? throw new Java.Lang.IllegalArgumentException($"No view found for id 0x{id:x} ({ResourceTable.Describe(id)}) for fragment");
        }

        void Add(Fragment f, int containerId, string? tag)
        {
            if (Added.Contains(f)) return;
            Detached.Remove(f);
            f.Manager = this;
            f.Activity = Host;
            f.ContainerId = containerId;
            f.Tag = tag ?? f.Tag;
            f.IsRemoving = false;
            Added.Add(f);
            MoveTo(f, Target());
        }

        void Remove(Fragment f, bool keep)
        {
            if (!Added.Remove(f)) return;
            f.IsRemoving = true;
            MoveTo(f, keep ? FragmentState.Created : FragmentState.None);
            if (keep) Detached.Add(f);
        }

        void SetHidden(Fragment f, bool hidden)
        {
            if (f.IsHidden == hidden) return;
            f.IsHidden = hidden;
            if (f.View != null) f.View.Visibility = hidden ? ViewStates.Gone : ViewStates.Visible;
            f.OnHiddenChanged(hidden);
        }

        FragmentState Target()
        {
            var s = ParentFragment?.State switch
            {
                null => Host.State switch
                {
                    ActivityState.Resumed => FragmentState.Resumed,
                    ActivityState.Started or ActivityState.Paused => FragmentState.Started,
                    ActivityState.Created or ActivityState.Stopped => FragmentState.ViewCreated,
                    _ => FragmentState.Created,
                },
                var p => p.Value,
            };
            return s;
        }

        /// <summary>Moves every fragment to the host's state (called from the activity's lifecycle).</summary>
        internal void DispatchState()
        {
            var target = Host.State == ActivityState.Destroyed ? FragmentState.None : Target();
            foreach (var f in Added.ToList()) MoveTo(f, target);
        }

        /// <summary>Runs the fragment's lifecycle callbacks from its state up or down to the target.</summary>
        internal void MoveTo(Fragment f, FragmentState target)
        {
            while (f.State < target)
            {
                switch (f.State)
                {
                    case FragmentState.None:
                        f.OnAttach(Host);
                        // OnCreate, OnCreateView, OnViewCreated and OnActivityCreated get a null
                        // Bundle here, because this stub never saves or restores fragment state.
                        // AndroidX passes the saved state when a fragment is recreated.
                        f.OnCreate(null);
                        f.State = FragmentState.Created;
                        break;
                    case FragmentState.Created:
                        var container = Container(f.ContainerId);
                        var view = f.OnCreateView(LayoutInflater.From(Host), container, null);
                        f.View = view;
                        if (view != null)
                        {
                            if (f.IsHidden) view.Visibility = ViewStates.Gone;
                            if (container != null && view.ParentGroup == null) container.AddView(view);
                            f.OnViewCreated(view, null);
                        }
                        f.OnActivityCreated(null);
                        f.State = FragmentState.ViewCreated;
                        break;
                    case FragmentState.ViewCreated:
                        f.OnStart();
                        f.State = FragmentState.Started;
                        break;
                    case FragmentState.Started:
                        f.OnResume();
                        f.State = FragmentState.Resumed;
                        break;
                }
                f.Child?.DispatchState();
            }
            while (f.State > target)
            {
                switch (f.State)
                {
                    case FragmentState.Resumed:
                        f.State = FragmentState.Started;
                        f.OnPause();
                        break;
                    case FragmentState.Started:
                        f.State = FragmentState.ViewCreated;
                        f.OnStop();
                        break;
                    case FragmentState.ViewCreated:
                        f.State = FragmentState.Created;
                        f.OnDestroyView();
                        if (f.View?.ParentGroup is ViewGroup parent) parent.RemoveView(f.View);
                        f.View = null;
                        break;
                    case FragmentState.Created:
                        f.State = FragmentState.None;
                        f.OnDestroy();
                        f.OnDetach();
                        f.Manager = null;
                        break;
                }
                f.Child?.DispatchState();
            }
        }
    }

    public class FragmentTransaction : Java.Lang.Object
    {
        public const int TransitNone = 0, TransitUnset = -1, TransitFragmentOpen = 4097, TransitFragmentClose = 8194, TransitFragmentFade = 4099;

        internal enum OpKind { Add, Replace, Remove, Hide, Show, Detach, Attach }
        internal sealed class Op
        {
            public OpKind Kind;
            public Fragment Fragment = null!;
            public int ContainerId;
            public string? Tag;
            public List<Fragment>? Removed;
        }

        readonly FragmentManager _manager;
        readonly List<Op> _ops = new();
        bool _addToBackStack, _allowAddToBackStack = true, _committed;

        internal FragmentTransaction(FragmentManager manager) { _manager = manager; }

        public int Transition { get; private set; }

        FragmentTransaction With(OpKind kind, Fragment f, int containerId = 0, string? tag = null)
        {
            _ops.Add(new Op { Kind = kind, Fragment = f, ContainerId = containerId, Tag = tag });
            return this;
        }
        public FragmentTransaction Add(int containerViewId, Fragment fragment) => With(OpKind.Add, fragment, containerViewId);
        public FragmentTransaction Add(int containerViewId, Fragment fragment, string? tag) => With(OpKind.Add, fragment, containerViewId, tag);
        public FragmentTransaction Replace(int containerViewId, Fragment fragment) => With(OpKind.Replace, fragment, containerViewId);
        public FragmentTransaction Remove(Fragment fragment) => With(OpKind.Remove, fragment, fragment.ContainerId, fragment.Tag);
        public FragmentTransaction Hide(Fragment fragment) => With(OpKind.Hide, fragment);
        public FragmentTransaction Detach(Fragment fragment) => With(OpKind.Detach, fragment);
        public FragmentTransaction Attach(Fragment fragment) => With(OpKind.Attach, fragment);
        /// <summary>
        /// All four animation ids are ignored, and SetTransition's value is only stored, so Execute
        /// applies every change at once. AndroidX plays these animations when the transaction runs.
        /// </summary>
        public FragmentTransaction SetCustomAnimations(int enter, int exit, int popEnter, int popExit) => this;
        public FragmentTransaction SetTransition(int transit) { Transition = transit; return this; }
        public FragmentTransaction AddToBackStack(string? name)
        {
            if (!_allowAddToBackStack) throw new Java.Lang.IllegalStateException("This FragmentTransaction is not allowed to be added to the back stack.");
            _addToBackStack = true;
            return this;
        }
        public FragmentTransaction DisallowAddToBackStack()
        {
            if (_addToBackStack) throw new Java.Lang.IllegalStateException("This transaction is already being added to the back stack");
            _allowAddToBackStack = false;
            return this;
        }

        /// <summary>Runs the transaction from the UI loop, as Android does.</summary>
        public int Commit()
        {
            // Nothing checks for saved instance state, so Commit acts like
            // CommitAllowingStateLoss. AndroidX throws IllegalStateException when Commit is called
            // after the activity has saved its state.
            if (_committed) throw new Java.Lang.IllegalStateException("commit already called");
            _committed = true;
            Looper.MainLooper.Post(() => _manager.Execute(_ops, _addToBackStack));
            return _addToBackStack ? _manager.NextId() : -1;
        }
        public int CommitAllowingStateLoss() => Commit();
        public void CommitNow()
        {
            if (_addToBackStack) throw new Java.Lang.IllegalStateException("This transaction is already being added to the back stack");
            _committed = true;
            _manager.Execute(_ops, false);
        }
        public void CommitNowAllowingStateLoss() => CommitNow();
    }

    public class FragmentActivity : Activity
    {
        FragmentManager? _manager;
        public FragmentActivity() { }
        public FragmentActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public FragmentManager SupportFragmentManager => _manager ??= new FragmentManager(this, null);

        internal override void DispatchLifecycle(ActivityState state) => _manager?.DispatchState();

        /// <summary>Pops the fragment back stack first, then finishes.</summary>
        public override void OnBackPressed()
        {
            if (_manager != null && _manager.PopBackStackImmediate()) return;
            base.OnBackPressed();
        }
    }

    /// <summary>Pages that are fragments, kept (detached, not destroyed) when out of the window.</summary>
    public abstract class FragmentPagerAdapter : AndroidX.ViewPager.Widget.PagerAdapter
    {
        readonly FragmentManager _manager;
        readonly bool _destroyPages;
        FragmentTransaction? _current;

        protected FragmentPagerAdapter(FragmentManager fm) : this(fm, false) { }
        private protected FragmentPagerAdapter(FragmentManager fm, bool destroyPages) { _manager = fm; _destroyPages = destroyPages; }

        public abstract Fragment GetItem(int position);
        public virtual long GetItemId(int position) => position;

        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            _current ??= _manager.BeginTransaction();
            var tag = $"android:switcher:{container.Id}:{GetItemId(position)}";
            var fragment = _manager.FindFragmentByTag(tag);
            if (fragment != null && !_destroyPages) _current.Attach(fragment);
            else
            {
                fragment = GetItem(position);
                fragment.ContainerId = container.Id;
                _current.Add(container.Id, fragment, tag);
            }
            return fragment;
        }

        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object)
        {
            _current ??= _manager.BeginTransaction();
            var f = (Fragment)@object;
            if (_destroyPages) _current.Remove(f); else _current.Detach(f);
        }

        public override void FinishUpdate(ViewGroup container)
        {
            _current?.CommitNowAllowingStateLoss();
            _current = null;
        }

        public override bool IsViewFromObject(View view, Java.Lang.Object @object) => ((Fragment)@object).View == view;
    }

    /// <summary>Pages that are fragments, removed when out of the window.</summary>
    public abstract class FragmentStatePagerAdapter : FragmentPagerAdapter
    {
        /// <summary>
        /// Pages leave through Remove and come back from GetItem with no saved state. AndroidX's
        /// FragmentStatePagerAdapter stores each removed page's saved state and hands it to the new
        /// fragment.
        /// </summary>
        protected FragmentStatePagerAdapter(FragmentManager fm) : base(fm, true) { }
    }
}

namespace Java.Lang
{
    public class IllegalArgumentException : RuntimeException
    {
        public IllegalArgumentException() { }
        public IllegalArgumentException(string? message) : base(message) { }
    }
}

namespace AndroidX.AppCompat.App
{
    public class ActionBar : Java.Lang.Object
    {
        public bool DisplayHomeAsUpEnabled { get; private set; }
        public int HomeAsUpIndicator { get; private set; }
        public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp) => DisplayHomeAsUpEnabled = showHomeAsUp;
        public void SetHomeAsUpIndicator(int resId) => HomeAsUpIndicator = resId;
    }

    public class AppCompatActivity : AndroidX.Fragment.App.FragmentActivity
    {
        public AppCompatActivity() { }
        public AppCompatActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public ActionBar SupportActionBar { get; } = new();
    }
}

namespace AndroidX.AppCompat.Widget
{
    public class SwitchCompat : CompoundButton
    {
        public SwitchCompat(Context context) : base(context) { }
        public SwitchCompat(Context context, IAttributeSet? attrs) : base(context, attrs) { }
    }
}

namespace AndroidX.ViewPager.Widget
{
    public abstract class PagerAdapter : Java.Lang.Object
    {
        public const int PositionUnchanged = -1, PositionNone = -2;
        readonly List<DataSetObserver> _observers = new();

        protected PagerAdapter() { }
        protected PagerAdapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public abstract int Count { get; }
        public abstract bool IsViewFromObject(View view, Java.Lang.Object @object);
        public virtual Java.Lang.Object InstantiateItem(ViewGroup container, int position) => throw new Java.Lang.UnsupportedOperationException("Required method instantiateItem was not overridden");
        public virtual void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object) => throw new Java.Lang.UnsupportedOperationException("Required method destroyItem was not overridden");
        public virtual void StartUpdate(ViewGroup container) { }
        public virtual void FinishUpdate(ViewGroup container) { }
        public virtual int GetItemPosition(Java.Lang.Object @object) => PositionUnchanged;
        public virtual void RegisterDataSetObserver(DataSetObserver observer) => _observers.Add(observer);
        public virtual void UnregisterDataSetObserver(DataSetObserver observer) => _observers.Remove(observer);
        public virtual void NotifyDataSetChanged() { foreach (var o in _observers.ToList()) o.OnChanged(); }
    }

    /// <summary>Pages from a PagerAdapter: the current page and one on each side are instantiated, as on a device.</summary>
    public class ViewPager : ViewGroup
    {
        PagerAdapter? _adapter;
        readonly Dictionary<int, Java.Lang.Object> _items = new();
        readonly List<IOnPageChangeListener> _listeners = new();
        readonly Observer _observer;
        int _current;

        public ViewPager(Context context) : base(context) { _observer = new Observer(this); }
        public ViewPager(Context context, IAttributeSet? attrs) : base(context, attrs) { _observer = new Observer(this); }

        /// <summary>
        /// Any value is taken as is, and nothing repopulates when it changes. With 0 only the
        /// current page is kept, and a negative value such as -1 with current 2 gives from 3 and to
        /// 1, so no page is instantiated. AndroidX raises values below 1 to 1 and repopulates at
        /// once.
        /// </summary>
        public int OffscreenPageLimit { get; set; } = 1;
        public int CurrentItem { get => _current; set => SetCurrentItem(value, true); }

        public PagerAdapter? Adapter
        {
            get => _adapter;
            set
            {
                if (_adapter != null)
                {
                    _adapter.UnregisterDataSetObserver(_observer);
                    _adapter.StartUpdate(this);
                    foreach (var (pos, item) in _items) _adapter.DestroyItem(this, pos, item);
                    _adapter.FinishUpdate(this);
                    _items.Clear();
                    RemoveAllViews();
                }
                _adapter = value;
                _current = 0;
                if (value != null) { value.RegisterDataSetObserver(_observer); Populate(); }
            }
        }

        public void SetOnPageChangeListener(IOnPageChangeListener? listener) { _listeners.Clear(); if (listener != null) _listeners.Add(listener); }

        public void SetCurrentItem(int item, bool smoothScroll)
        {
            if (_adapter == null || _adapter.Count == 0) return;
            item = Math.Clamp(item, 0, _adapter.Count - 1);
            if (item == _current) return;
            // The switch is instant: around OnPageSelected, listeners get a single OnPageScrolled
            // at offset 0 with no animation frames. A smooth scroll on a device reports a series
            // of changing offsets.
            foreach (var l in _listeners.ToList()) l.OnPageScrollStateChanged(smoothScroll ? 2 : 0);
            _current = item;
            Populate();
            foreach (var l in _listeners.ToList()) { l.OnPageScrolled(item, 0f, 0); l.OnPageSelected(item); }
            foreach (var l in _listeners.ToList()) l.OnPageScrollStateChanged(0);
        }

        /// <summary>
        /// Pages other than the current one are set to Gone here rather than laid out beside it
        /// off-screen as on a device. So a neighbour page fragment's IsVisible is false here, where
        /// on a device it can be true.
        /// </summary>
        void Populate()
        {
            var adapter = _adapter!;
            int count = adapter.Count;
            int from = Math.Max(0, _current - OffscreenPageLimit), to = Math.Min(count - 1, _current + OffscreenPageLimit);
            adapter.StartUpdate(this);
            foreach (var pos in _items.Keys.Where(p => p < from || p > to || p >= count).ToList())
            {
                var item = _items[pos];
                _items.Remove(pos);
                var view = Children.FirstOrDefault(c => adapter.IsViewFromObject(c, item));
                adapter.DestroyItem(this, pos, item);
                if (view?.ParentGroup == this) RemoveView(view);
            }
            for (int pos = from; pos <= to; pos++)
                if (!_items.ContainsKey(pos)) _items[pos] = adapter.InstantiateItem(this, pos);
            adapter.FinishUpdate(this);
            // Only the current page is shown.
            foreach (var (pos, item) in _items)
                foreach (var c in Children.Where(c => adapter.IsViewFromObject(c, item)))
                    c.Visibility = pos == _current ? ViewStates.Visible : ViewStates.Gone;
        }

        sealed class Observer : DataSetObserver
        {
            readonly ViewPager _pager;
            public Observer(ViewPager pager) { _pager = pager; }
            public override void OnChanged()
            {
                // Only PositionNone is acted on: a page whose GetItemPosition returns a new index
                // keeps its old key. AndroidX moves such a page to the reported position.
                var adapter = _pager._adapter!;
                adapter.StartUpdate(_pager);
                foreach (var (pos, item) in _pager._items.ToList())
                    if (adapter.GetItemPosition(item) == PagerAdapter.PositionNone) { _pager._items.Remove(pos); adapter.DestroyItem(_pager, pos, item); }
                adapter.FinishUpdate(_pager);
                if (_pager._current >= adapter.Count) _pager._current = Math.Max(0, adapter.Count - 1);
                if (adapter.Count > 0) _pager.Populate();
            }
        }

        public interface IOnPageChangeListener
        {
            void OnPageScrollStateChanged(int state);
            void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels);
            void OnPageSelected(int position);
        }
    }
}

namespace Java.Lang
{
    public class UnsupportedOperationException : RuntimeException
    {
        public UnsupportedOperationException(string? message) : base(message) { }
    }
}
