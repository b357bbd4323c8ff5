/*
 * Shows a SearchResultList in a single-column RecyclerView and opens place details or the
 * itinerary popup from its items. The parent can call InitializeFrom before this view exists;
 * RetrieveViews then calls it again with the stored list and flag. The adapter is built once for
 * each view. The loader is shown while the list has no item count.
 */
using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Microsoft.Extensions.DependencyInjection;
using Brivilor.Common.Models;
using Brivilor.Common.Services;
using Brivilor.Common.Services.Medias;
using Brivilor.Common.ViewModels;
using Brivilor.Droid.Adapters;
using Brivilor.Droid.Core.Activities;
using Brivilor.Droid.Core.Extensions.UI;
using Brivilor.Droid.Core.Services;
using Brivilor.Droid.Core.UI;
using Brivilor.Droid.Core.UI.Controls;
using Brivilor.Droid.Extensions;
using Brivilor.Droid.Helpers;
using Brivilor.Core.Helpers;
using Brivilor.Core.ViewModels.List;
using Brivilor.Droid.Core.Extensions;

namespace Brivilor.Droid.Activities
{
    public class SearchResultsListFragment : FragmentBase, ILoaderController
    {
        private bool _isInitialized;
        
        public SearchResultsListAdapter SearchResultAdapter { get; private set; }

        public bool EnableInvitAsso { get; private set; }

        protected override int ResourceLayoutId => Resource.Layout.frag_search_results_list;

        public RecyclerView ListView { get { return _listView; } }
        public SearchResultList List { get; set; }

        public bool ShouldShowLoader { get; set; }
        /// <summary>
        /// Looked up on first use and then cached; it needs View to be non-null.
        /// </summary>
        public View LoaderView { get { return _loaderView ?? (_loaderView = View.FindViewById<View>(Resource.Id.loader)); } }

        public IMediaService MediaService { get; private set; }
        
        protected override void CreateViewModel()
        {
            MediaService = BrivilorDroidApp.Current.ServiceProvider.GetRequiredService<IMediaService>();
        }

        private RecyclerView _listView;
        private View _loaderView;

        protected override void RetrieveViews(View rootView)
        {
            _listView = rootView.FindViewById<RecyclerView>(Resource.Id.lv_activities);
            // A new view starts uninitialized, so InitializeFrom builds a fresh adapter for it.
            _isInitialized = false;

            InitializeFrom(List, EnableInvitAsso);

            // A null count, including a null List, means no results have arrived yet.
            if (List?.ItemsCount == null)
            {
                this.ShowLoader();
            }
        }

        /// <summary>
        /// Always stores the list and flag. The adapter is built only once both the list view and
        /// the list are available.
        /// </summary>
        public void InitializeFrom(SearchResultList list, bool enableInvitAsso)
        {
            List = list;
            EnableInvitAsso = enableInvitAsso;

            if (_listView == null || list == null) return;

            // The adapter is created only once per view; later calls just update List and the flag.
            if (_isInitialized) return;
            _isInitialized = true;

            // Tapping an item opens its place detail; items without a model do nothing.
            SearchResultAdapter = new SearchResultsListAdapter(this, item =>
            {
                if (item?.Model != null)
                {
                    Activity.ShowPlaceDetail(item.Model);
                }
            }, enableInvitAsso: EnableInvitAsso);


            // A span count of 1 lays items out in one column.
            var layoutManager = new GridLayoutManager(Context, 1);
            _listView.SetLayoutManager(layoutManager);
            _listView.HasFixedSize = true;
            _listView.SetAdapter(SearchResultAdapter);

            var dividerItemDecoration = new DividerItemDecoration(_listView.Context, layoutManager.Orientation);
            _listView.AddItemDecoration(dividerItemDecoration);

            // The adapter is only rebuilt when a count is already known.
            if (list.ItemsCount != null)
            {
                SearchResultAdapter.Rebuild();
            }
        }

        public void ShowItinary(SearchResult model, View sourceView)
        {
            // The list's ReferencePosition is the origin, so List must be set before this is
            // called.
            Activity.ShowItinaryPopup(model, List.ReferencePosition, animated: true, sourceView: sourceView);
        }

        public void ShowInvitAsso()
        {
            Activity.ShowInvitAssoActivity();
        }

    }
}
