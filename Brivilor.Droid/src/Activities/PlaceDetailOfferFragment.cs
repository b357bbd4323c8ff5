/*
 * Shows an entity's offers in a single-column list. The constructor creates the view model and
 * Initialize loads it for IdEntite. RetrieveViews then fills the adapter from the view model's
 * Offers, and choosing an item selects its position in the adapter.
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
    public class PlaceDetailOfferFragment : FragmentBase, IDetailFragment
    {
        public Guid IdEntite { get; set; }

        public EntitieViewModel EntitieViewModel { get; set; }

        public OfferViewModel ViewModel { get; private set; }

        /// <summary>
        /// False when the view model or its Offers list is null or empty.
        /// </summary>
        public bool HasData => ViewModel?.Offers?.Any() ?? false;

        protected override int ResourceLayoutId => Resource.Layout.placedetail_offer_fragment;

        public OffersListAdapter Adapter { get; private set; }

        public PlaceDetailOfferFragment()
        {
            ViewModel = BrivilorDroidApp.Current.CreateViewModel<OfferViewModel>();
        }

        public Task Initialize(bool forceReload)
        {
            return ViewModel.Initialize(IdEntite, forceReload);
        }

        protected override void RetrieveViews(View rootView)
        {
            Adapter = new OffersListAdapter(item => Adapter.SelectItem(Adapter.Items.IndexOf(item)));

            int numberOfColumns = 1;
            GridFlowLayoutManager GridFlowLayoutManager = new GridFlowLayoutManager(Context, numberOfColumns);

            var listView = rootView.FindViewById<RecyclerView>(Resource.Id.rv_offers);
            listView.HasFixedSize = true;
            listView.SetLayoutManager(GridFlowLayoutManager);
            listView.HasFixedSize = true;
            listView.SetAdapter(Adapter);

            // Fills the list with the offers held at the moment the view is built; this class does
            // not rebuild it afterwards.
            Adapter.Rebuild(ViewModel.Offers);

            // The root view is hidden once the list is populated.
            rootView.Visibility = ViewStates.Invisible;
        }
    }
}
