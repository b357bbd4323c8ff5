/*
 * Shows an entity's news and events in one single-column list, with two toggle buttons that filter
 * it. The constructor creates the view model, Initialize loads it for IdEntite, and RetrieveViews
 * wires up the buttons, list, divider and adapter when the view is inflated. Each toggle flips its
 * flag, mirrors it in the button's selected state and rebuilds the adapter, which is given the
 * fragment itself rather than a list.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Brivilor.Common.ViewModels.Detail;
using Brivilor.Core;
using Brivilor.Droid.Adapters;
using Brivilor.Droid.Core.Activities;
using Brivilor.Droid.Core.UI;
using Brivilor.Droid.Core.UI.Controls;
using Newtonsoft.Json;

namespace Brivilor.Droid.Activities
{
    public class PlaceDetailNewsFragment : FragmentBase, IDetailFragment, ILoaderController
    {
        private RecyclerView _listView;
        private FontButton _btnNews;
        private FontButton _btnEvents;

        public RecyclerView ListView => _listView;

        public Guid IdEntite { get; set; }

        public EntitieViewModel EntitieViewModel { get; set; }

        public NewsViewModel ViewModel { get; private set; }

        public bool ShouldShowLoader { get; set; }

        private View _loaderView;
        /// <summary>
        /// Looked up in the inflated view on first access, then cached in _loaderView for later
        /// calls.
        /// </summary>
        public View LoaderView => _loaderView ?? (_loaderView = View.FindViewById(Resource.Id.ll_loader));

        protected override int ResourceLayoutId => Resource.Layout.placedetail_news_fragment;

        public NewsListAdapter Adapter { get; private set; }

        /// <summary>
        /// True when either list has at least one item. A missing view model or list counts as
        /// empty, so no news but two events still gives true.
        /// </summary>
        public bool HasData
        {
            get
            {
                if (ViewModel?.NewsList?.Any() == true) return true;
                return ViewModel?.EventsList?.Any() ?? false;
            }
        }

        public bool ShowNews { get; set; } = true;

        public bool ShowEvents { get; set; } = true;


        public PlaceDetailNewsFragment()
        {
            ViewModel = BrivilorDroidApp.Current.CreateViewModel<NewsViewModel>();
        }

        public Task Initialize(bool forceReload)
        {
            return ViewModel.Initialize(IdEntite, forceReload);
        }

        protected override void RetrieveViews(View rootView)
        {
            // The callback reads Adapter when an item is chosen, not when the lambda is created,
            // so it sees the instance assigned on this line.
            Adapter = new NewsListAdapter(this, item => Adapter.SelectItem(Adapter.Items.IndexOf(item)));
            
            _btnNews = rootView.FindViewById<FontButton>(Resource.Id.btnNews);
            _btnNews.Click += (s, e) => ToggleNews();
            // Buttons start selected to match the current flags, which are both true by default.
            _btnNews.Selected = ShowNews;
            
            _btnEvents = rootView.FindViewById<FontButton>(Resource.Id.btnEvents);
            _btnEvents.Click += (s, e) => ToggleEvents();
            _btnEvents.Selected = ShowEvents;

            // One column makes the grid layout behave as a plain single-column list.
            int numberOfColumns = 1;
            GridFlowLayoutManager GridFlowLayoutManager = new GridFlowLayoutManager(Context, numberOfColumns);

            _listView = rootView.FindViewById<RecyclerView>(Resource.Id.rv_news);
            _listView.HasFixedSize = true;
            _listView.SetLayoutManager(GridFlowLayoutManager);
            _listView.HasFixedSize = true;
            _listView.SetAdapter(Adapter);
            var divider = new DividerItemDecoration(_listView.Context, GridFlowLayoutManager.Orientation);
            _listView.AddItemDecoration(divider);
            Adapter.Rebuild();

            rootView.Visibility = ViewStates.Invisible;
        }

        private void ToggleNews()
        {
            ShowNews = !ShowNews;
            _btnNews.Selected = ShowNews;
            Adapter.Rebuild();
        }

        private void ToggleEvents()
        {
            ShowEvents = !ShowEvents;
            _btnEvents.Selected = ShowEvents;
            Adapter.Rebuild();
        }
    }
}
