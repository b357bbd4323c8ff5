/*
 * Shows an entity's opening hours in a single-column list. The constructor creates the view model
 * once and Initialize loads it for IdEntite. RetrieveViews builds the list from the OpenHours the
 * view model holds at that point.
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
using Newtonsoft.Json;

namespace Brivilor.Droid.Activities
{
    public class PlaceDetailOpenHourFragment : FragmentBase, IDetailFragment
    {
        public Guid IdEntite { get; set; }

        public EntitieViewModel EntitieViewModel { get; set; }

        /// <summary>
        /// Get-only, so the instance created in the constructor is used for the fragment's whole
        /// life.
        /// </summary>
        public OpenHoursViewModel ViewModel { get; }

        /// <summary>
        /// False when the view model or its OpenHours list is null or empty.
        /// </summary>
        public bool HasData => ViewModel?.OpenHours?.Any() ?? false;

        protected override int ResourceLayoutId => Resource.Layout.placedetail_openhour_fragment;

        public PlaceDetailOpenHourFragment()
        {
            ViewModel = BrivilorDroidApp.Current.CreateViewModel<OpenHoursViewModel>();
        }

        public  Task Initialize(bool forceReload)
        {
            return ViewModel.Initialize(IdEntite, forceReload);
        }

        protected override void RetrieveViews(View rootView)
        {
            // The adapter is kept only by the RecyclerView and is not stored here, so this class
            // cannot refresh the list after the view is built.
            var listAdapter = new OpenHoursListAdapter();

            int numberOfColumns = 1;
            GridFlowLayoutManager GridFlowLayoutManager = new GridFlowLayoutManager(Context, numberOfColumns);

            var listView = rootView.FindViewById<RecyclerView>(Resource.Id.rv_openhours);
            listView.HasFixedSize = true;
            listView.SetLayoutManager(GridFlowLayoutManager);
            listView.HasFixedSize = true;
            listView.SetAdapter(listAdapter);

            listAdapter.Rebuild(ViewModel.OpenHours);

            rootView.Visibility = ViewStates.Invisible;
        }
    }
}
