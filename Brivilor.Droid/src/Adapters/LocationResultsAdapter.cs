/*
 * Turns the location results of a SearchCriteriaLocationViewModel into a sectioned Android list
 * with header, result and placeholder rows. Every change to the view model's Items collection
 * triggers RebuildFromResults, which sorts results by ResultType into a GPS entry, search results
 * and user addresses, then builds a new flat row list and swaps it in just before
 * NotifyDataSetChanged. GetView picks one of three layouts from each row's ViewType and stores
 * that type in the view's Tag to decide whether a recycled view can be reused. Content rows show
 * an icon chosen by result type and a check mark that follows the item's selection through a
 * callback. Dispose removes the collection subscription.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Brivilor.Common.Models;
using Brivilor.Common.ViewModels.Components;
using Brivilor.Droid.Core.Extensions;
using Brivilor.Droid.Core.IconFonts;
using Brivilor.Droid.Core.UI.Controls;
using System.Collections.Generic;
using System.Linq;
using System.Collections.Specialized;
using Brivilor.Core.ViewModels.List;
using Android.App;

namespace Brivilor.Droid.Adapters
{
    public class LocationResultsAdapter : BaseAdapter<LocationResultItem>
    {
        /// <summary>
        /// View-type codes stored in LocationResultItem.ViewType and in a row view's Tag;
        /// GetViewResourceId maps them to layouts, and any unknown code falls back to the content
        /// row layout.
        /// </summary>
        const int HEADER_VIEW_TYPE = 1;
        const int CONTENT_VIEW_TYPE = 2;
        const int EMPTY_VIEW_TYPE = 3;
        public SearchCriteriaLocationViewModel ViewModel { get; private set; }
        public Activity Context { get; }
        public int RowResourceId => Resource.Layout.LocationResultItemRow;
        public int HeaderResourceId => Resource.Layout.LocationResultItemHeader;
        public int EmptyResourceId => Resource.Layout.LocationResultItemEmpty;
        /// <summary>
        /// The flat list that is displayed; it stays empty until the first CollectionChanged,
        /// because the constructor does not call RebuildFromResults, and it is replaced whole
        /// rather than edited.
        /// </summary>
        public List<LocationResultItem> Items { get; private set; }
        public override int Count => Items?.Count ?? 0;
        public LocationResultItem GpsElement { get; private set; }
        public List<LocationResultItem> UserAddresses { get; private set; }
        public List<LocationResultItem> Elements { get; private set; }

        public override LocationResultItem this[int position] => this.Items[position];

        public LocationResultsAdapter(Activity context, SearchCriteriaLocationViewModel viewModel)
        {
            Context = context;
            Items = new List<LocationResultItem>();
            ViewModel = viewModel;
            // This subscription lasts until Dispose removes it, and any change to the collection
            // triggers a full rebuild.
            ViewModel.Items.CollectionChanged += OnSourceCollectionChanged;
        }

        protected void OnSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            RebuildFromResults();
        }

        public void RebuildFromResults()
        {
            // Only the first GPS result is kept; GpsElement is null when there is none.
            GpsElement = ViewModel?.Items?.Where(p => p.Model.ResultType == Common.ViewModels.Components.LocationResultType.Gps)
                .Select(p => new LocationResultItem
                {
                    Title = p.Model?.Result?.StructuredResult,
                    Value = p,
                    ViewType = LocationResultsAdapter.CONTENT_VIEW_TYPE
                }).FirstOrDefault();

            UserAddresses = ViewModel?.Items?.Where(p => p.Model.ResultType == Common.ViewModels.Components.LocationResultType.UserAddress)
                .Select(p => new LocationResultItem
                {
                    Title = p.Model?.Result?.StructuredResult,
                    Value = p,
                    ViewType = LocationResultsAdapter.CONTENT_VIEW_TYPE
                }).ToList();

            Elements = ViewModel?.Items?.Where(p => p.Model.ResultType == Common.ViewModels.Components.LocationResultType.Search)
                .Select(p => new LocationResultItem
                {
                    Title = p.Model?.Result?.StructuredResult,
                    Value = p,
                    ViewType = LocationResultsAdapter.CONTENT_VIEW_TYPE
                }).ToList();         
            
            // Rows go into a local list, so the displayed Items is untouched until the swap below.
            // The order is: the GPS row, then the search header and results only if there are
            // results, then the addresses header, which is always present, then the addresses or
            // one empty row. Example: one GPS result, two search results and no addresses give six
            // rows: GPS, header, two results, header, empty row.
            List<LocationResultItem> items = new List<LocationResultItem>();
            if (GpsElement != null)
            {
                items.Add(GpsElement);
            }
            if (Elements?.Any()==true)
            {
                items.Add(new LocationResultItem { Title = "Recherche", ViewType = HEADER_VIEW_TYPE });
                items.AddRange(Elements);
            }
            items.Add(new LocationResultItem { Title = "Mes adresses", ViewType = HEADER_VIEW_TYPE });
            if (UserAddresses?.Any()==true)
            {
                items.AddRange(UserAddresses);
            }
            else
            {
                items.Add(new LocationResultItem { Title = "Aucune adresse enregistrée", ViewType = EMPTY_VIEW_TYPE });
            }

            // Setting Items and calling NotifyDataSetChanged in one callback keeps Count and the
            // rows read by GetView in step with the notification.
            Context.InvokeOnMainThread(() =>
            {
                Items = items;
                NotifyDataSetChanged();
            });
        }

        public override int GetItemViewType(int position)
        {
            return this[position].ViewType;
        }

        public override long GetItemId(int position)
        {
            // Ids are positions, so they do not stay the same across rebuilds.
            return position;
        }

        int GetViewResourceId(int viewType)
        {
            switch (viewType)
            {
                case HEADER_VIEW_TYPE:
                    return HeaderResourceId;
                case EMPTY_VIEW_TYPE:
                    return EmptyResourceId;
                default:
                    return RowResourceId;
            }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView;
            LocationResultItem item = this[position];
            // Tag holds the view type of the layout a view was inflated from; a recycled view of
            // another type lacks the expected controls, so it is dropped and a fresh one inflated.
            if (view?.Tag != null && (int)view.Tag != item.ViewType)
                view = null;
            bool isNew = false;
            if (view == null)
            {
                var viewResId = GetViewResourceId(item.ViewType);
                view = Context.LayoutInflater.Inflate(viewResId, null);
                isNew = true;
            }
            view.Tag = item.ViewType;

            switch (item.ViewType)
            {
                case HEADER_VIEW_TYPE:
                    PrepareHeaderView(item, view, position, isNew);
                    break;
                case CONTENT_VIEW_TYPE:
                    PrepareView(item, view, position, isNew);
                    break;
                case EMPTY_VIEW_TYPE:
                    PrepareEmptyView(item, view, position, isNew);
                    break;
            }

            return view;
        }

        protected void PrepareHeaderView(LocationResultItem item, View view, int position, bool isNew)
        {
            var txtbTitle = view.FindViewById<TextView>(Resource.Id.lblTitle);
            txtbTitle.Text = item.Title;
        }

        protected void PrepareEmptyView(LocationResultItem item, View view, int position, bool isNew)
        {
            var txtbTitle = view.FindViewById<TextView>(Resource.Id.lblTitle);
            txtbTitle.Text = item.Title;
        }

        protected void PrepareView(LocationResultItem item, View view, int position, bool isNew)
        {
            // A content row without a model returns here and keeps whatever the view last showed.
            var data = item?.Value?.Model;
            if (data is null)
                return;

            var lblTitle = view.FindViewById<FontTextView>(Resource.Id.lblTitle);
            // Left padding in pixels for address and search rows; the GPS row sets it to 0.
            int icoPadding = 40;

            if (data.ResultType == Common.ViewModels.Components.LocationResultType.Gps)
            {
                lblTitle.DisplayIcon("mdi-crosshairs", data.Result.StructuredResult);
                icoPadding = 0;
            }
            else if (data.ResultType == Common.ViewModels.Components.LocationResultType.UserAddress)
            {
                // Only a result that carries an Address gets its text set; any other result leaves
                // the label's previous text.
                if (data is LocationResult<Common.Models.Brivilor.Address> locationResult)
                    lblTitle.DisplayIcon("far-heart", $"{locationResult.DataItem.Name} ({locationResult.DataItem.FormatAddress()})");
            }
            else if (data.ResultType == Common.ViewModels.Components.LocationResultType.Search)
            {
                lblTitle.DisplayIcon("fas-map-marker-alt", data.Result.StructuredResult);
            }
            lblTitle.SetPadding(icoPadding, lblTitle.PaddingTop, lblTitle.PaddingRight, lblTitle.PaddingBottom);
            LocationResultsAdapter.SetSelection(item.Value, lblTitle);
            // Assigning replaces any earlier callback, so when the selection changes only the
            // label most recently bound to this item has its check mark updated.
            item.Value.OnIsSelectedChanged = () => LocationResultsAdapter.SetSelection(item.Value, lblTitle);
        }

        static void SetSelection(SelectableItem<LocationResult> item, TextView txtbAddres)
        {
            // The check drawable goes in the right slot; 0 removes any drawable, so a deselected
            // row loses the mark.
            txtbAddres.SetCompoundDrawablesWithIntrinsicBounds(0, 0, item.IsSelected ? Resource.Drawable.ic_check_check_24dp : 0, 0);
        }

        protected override void Dispose(bool disposing)
        {
            // Unsubscribing stops the collection from calling back into a disposed adapter;
            // clearing ViewModel makes a second Dispose skip this block.
            if (ViewModel != null)
            {
                ViewModel.Items.CollectionChanged -= OnSourceCollectionChanged;
                ViewModel = null;
            }
            base.Dispose(disposing);
        }

    }

    /// <summary>
    /// One displayed row: Title feeds header and empty rows, and Value holds the selectable result
    /// for content rows and is null for the others.
    /// </summary>
    public class LocationResultItem
    {
        public string Title { get; set; }
        public int ViewType { get; set; }
        public SelectableItem<LocationResult> Value { get; set; }
    }
}
