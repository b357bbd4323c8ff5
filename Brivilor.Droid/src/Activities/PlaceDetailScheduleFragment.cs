/*
 * Lists the schedule groups of the partner in EntitieViewModel in a one-column RecyclerView and
 * opens the detail activity when a group is tapped. RetrieveViews builds the adapter and shows the
 * loader. It then fetches schedules off the main thread through ScheduleViewModel.GetForEntite,
 * and rebuilds the adapter and hides the loader back on the main thread. EntitieViewModel must be
 * assigned before that background task reads its Partenaire. OpenItem hands the chosen group to
 * the new activity through NavigationBridge.FinishedNavigating instead of intent extras.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Brivilor.Common.Models.Brivilor;
using Brivilor.Common.ViewModels.Detail;
using Brivilor.Core;
using Brivilor.Core.Helpers;
using Brivilor.Droid.Adapters;
using Brivilor.Droid.Core.Activities;
using Brivilor.Droid.Core.Extensions;
using Brivilor.Droid.Core.Helpers;
using Brivilor.Droid.Core.UI;
using Brivilor.Droid.Core.UI.Controls;

namespace Brivilor.Droid.Activities
{
    public class PlaceDetailScheduleFragment : FragmentBase, IDetailFragment, ILoaderController
    {
        #region Properties
        public ScheduleListAdapter Adapter { get; private set; }
        public ScheduleViewModel ViewModel { get; }

        /// <summary>
        /// True only when the partner has at least one activity; a null view model, partner or list
        /// gives false.
        /// </summary>
        public bool HasData => EntitieViewModel?.Partenaire?.Activities?.Any() ?? false;

        protected override int ResourceLayoutId => Resource.Layout.placedetail_schedule_fragment;
        #endregion

        #region Fields
        private RecyclerView _listView;
        private View _loaderView;
        #endregion

        #region Constructors
        public PlaceDetailScheduleFragment()
        {
            // The schedule view model is created with the fragment, so Initialize can be called
            // before any views exist.
            ViewModel = BrivilorDroidApp.Current.CreateViewModel<ScheduleViewModel>();
        }
        #endregion

        #region Lifecycle
        protected override void RetrieveViews(View rootView)
        {
            // Only ScheduleGroupListItem entries open a detail screen; taps on any other item type
            // are ignored.
            Adapter = new ScheduleListAdapter(item =>
            {
                if (item is ScheduleGroupListItem groupItem)
                {
                    OpenItem(groupItem);
                }
            });
            var columnCount = 1;
            var gridLayoutManager = new GridFlowLayoutManager(Context, columnCount);

            _listView = rootView.FindViewById<RecyclerView>(Resource.Id.recyclerView);
            _listView.HasFixedSize = true;
            _listView.SetLayoutManager(gridLayoutManager);
            _listView.HasFixedSize = true;
            _listView.SetAdapter(Adapter);

            this.ShowLoader(null, true, true, true);
            // The fetched schedules are applied on the main thread because Adapter.Rebuild and
            // HideLoader touch views.
            TaskHelper.RunInBackground(async () =>
            {
                var schedules = await ViewModel.GetForEntite(EntitieViewModel.Partenaire, false);
                var results = schedules;
                this.InvokeOnMainThread(() =>
                {
                    Adapter.Rebuild(EntitieViewModel, results);
                    this.HideLoader();
                });
            });

            rootView.Visibility = ViewStates.Invisible;
        }
        #endregion

        #region Core

        private void OpenItem(ScheduleGroupListItem group)
        {
            App.Current.LogDebug($"ItemClick {group?.ScheduleGroup?.Profil?.Name} - cat {group?.Category?.Name}");

            var intent = new Intent(Context, typeof(PlaceDetailScheduleDetailActivity));
            // The callback captures the tapped group and copies it, its category, and the partner
            // and media service from EntitieViewModel onto the activity; the detail screen reads
            // these instead of intent extras.
            NavigationBridge.FinishedNavigating = activity =>
            {
                if (activity is PlaceDetailScheduleDetailActivity detailActivity)
                {
                    detailActivity.SchedulesGroup = group.ScheduleGroup;
                    detailActivity.Categorie = group.Category;
                    detailActivity.Partenaire = EntitieViewModel.Partenaire;
                    detailActivity.MediaService = EntitieViewModel.MediaService;
                }
            };
            StartActivity(intent);
        }
        #endregion

        #region ILoaderController

        public bool ShouldShowLoader { get; set; }
        /// <summary>
        /// Looked up lazily on the fragment's root view the first time it is needed, then cached in
        /// _loaderView.
        /// </summary>
        public View LoaderView => _loaderView ?? (_loaderView = View.FindViewById(Resource.Id.layout_loader_full_container));
        #endregion

        #region IDetailFragment

        public Guid IdEntite { get; set; }
        public EntitieViewModel EntitieViewModel { get; set; }

        public Task Initialize(bool forceReload)
        {
            // Delegates to the view model using IdEntite, which must be set first.
            return ViewModel.Initialize(IdEntite, forceReload);
        }
        #endregion
    }
}
