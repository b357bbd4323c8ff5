/*
 * Abstract list adapter backed by an ObservableCollection. Any collection change triggers
 * NotifyDataSetChanged on the main thread, and GetView inflates or reuses a row view before
 * handing it to the subclass's PrepareView. A map from each handed-out view to its item lets a
 * recycled view's old item lose its PropertyChanged handler before the new item is subscribed.
 * OnItemChanged forwards IsSelected changes on SelectableItem instances to their
 * OnIsSelectedChanged callback. Dispose unhooks the collection and every mapped item.
 */
using Android.App;
using Android.Views;
using Android.Widget;
using Brivilor.Core.ViewModels.List;
using Brivilor.Core.ViewModels;
using Brivilor.Droid.Core.Extensions;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.ComponentModel;

namespace Brivilor.Droid.Core.Adapters
{
    /// <summary>
    /// Observable collection adapter
    /// </summary>
    public abstract class ObservableCollectionAdapter<T> : BaseAdapter<T> where T : class
    {
        #region Initialisation

        public ObservableCollection<T> Items { get; }
        private readonly int resource;
        /// <summary>
        /// Each view has one entry here, but one item can sit under several views.
        /// </summary>
        private Dictionary<View, T> initializedViews = new Dictionary<View, T>();

        public ObservableCollectionAdapter(Activity context, int resource, ObservableCollection<T> items) : base()
        {
            Context = context;
            this.resource = resource;
            this.Items = items;

            // The collection holds a reference to this adapter until Dispose removes the handler.
            Items.CollectionChanged += OnCollectionChanged;
        }

        #endregion

        #region Events

        protected virtual void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Going through InvokeOnMainThread lets the collection be changed from a background
            // thread.
            Context.InvokeOnMainThread(
                () =>
                {
                    NotifyDataSetChanged();
                }
            );
        }

        protected virtual void OnItemChanged(object sender, PropertyChangedEventArgs e)
        {
            var item = sender as SelectableItem;

            if (item == null) return;

            // Only IsSelected is forwarded, and any other property change is ignored.
            if (e.PropertyName == "IsSelected")
            {
                item.OnIsSelectedChanged?.Invoke();
            }
        }

        #endregion

        #region Data management

        protected abstract void PrepareView(T item, View view, int position, bool isNew);

        public override T this[int position] => Items[position];

        protected Activity Context { get; private set; }

        public override int Count
        {
            get
            {
                return Items.Count;
            }
        }

        public override long GetItemId(int position)
        {
            // The id is the position, so ids shift whenever items are inserted or removed before
            // that position.
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // A recycled view's previous item is unsubscribed before the view is bound to whatever
            // item now sits at this position.
            if (convertView != null && initializedViews.TryGetValue(convertView, out var existingElement))
            {
                if (existingElement is INotifyPropertyChanged eventNotifier)
                    eventNotifier.PropertyChanged -= OnItemChanged;
            }

            bool isNew = false;
            var view = convertView;
            if (view == null)
            {
                // no view to re-use, create new
                view = Context.LayoutInflater.Inflate(resource, null);
                isNew = true;
            }

            var item = this[position];
            // Because T is a class, the comparison below uses reference equality. Example: item A
            // is drawn in V1, and then Android inflates V2 for A without handing V1 back; V1's
            // entry is dropped, so the map holds V2 mapped to A only.
            if (isNew)
            {
                // drop views created earlier for this item that were never handed back for re-use
                var staleViews = new List<View>();
                foreach (var pair in initializedViews)
                {
                    if (pair.Value == item) staleViews.Add(pair.Key);
                }
                foreach (var staleView in staleViews)
                {
                    initializedViews.Remove(staleView);
                }
            }
            // Assigning by indexer overwrites the entry of a recycled view instead of adding a
            // second one.
            initializedViews[view] = item;

            // isNew is true only for freshly inflated views, so setup that must happen once per
            // view can depend on it.
            PrepareView(item, view, position, isNew);

            if (item is INotifyPropertyChanged eventNotifier2)
            {
                // Removing before adding keeps one subscription per item from this adapter,
                // however often GetView is called for the same position.
                eventNotifier2.PropertyChanged -= OnItemChanged;
                eventNotifier2.PropertyChanged += OnItemChanged;
            }

            return view;
        }

        #endregion

        #region Finalize

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Items.CollectionChanged -= OnCollectionChanged;
                // Every item still mapped to a view is unsubscribed here, so items held by the
                // caller stop calling into this adapter.
                foreach (var element in initializedViews.Values)
                {
                    if (element is INotifyPropertyChanged notifier)
                        notifier.PropertyChanged -= OnItemChanged;
                }
                initializedViews.Clear();
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
