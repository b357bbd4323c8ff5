/*
 * Gallery section of the place detail: lists the partner's media of type Galerie in a two-column
 * grid. HasData uses the same filter, so the activity adds this section only when at least one
 * gallery item exists. Tapping a tile builds screen-sized URLs for every gallery image and opens
 * the gallery at the tapped position.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Android.Views;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using Fragment = AndroidX.Fragment.App.Fragment;
using Google.Android.Material.Tabs;
using Brivilor.Common.Models.Brivilor;
using Brivilor.Common.Models.Brivilor.Enum;
using Brivilor.Common.ViewModels.Detail;
using Brivilor.Droid.Activities;
using Brivilor.Droid.Adapters;
using Brivilor.Droid.Core.Activities;
using Brivilor.Droid.Extensions;

namespace Brivilor.Droid.Activities
{
    public class PlaceDetailMediaFragment : FragmentBase, IDetailFragment
    {
        public Guid IdEntite { get; set; }
        public EntitieViewModel EntitieViewModel { get; set; }
        public bool HasData => this.EntitieViewModel?.Partenaire?.Media?.Any(p => p.TypeMedia == MediaImageTypeEnum.Galerie) == true;

        protected override int ResourceLayoutId => Resource.Layout.placedetailMedia;

        public MediasListAdapter Adapter { get; private set; }

        public PlaceDetailMediaFragment()
        {
        }

        /// <summary>
        /// Nothing to load here; RetrieveViews reads the media straight from EntitieViewModel.
        /// </summary>
        public Task Initialize(bool forceReload)
        {
            return Task.CompletedTask;
        }

        protected override void RetrieveViews(View rootView)
        {
            // Uses the same filter as HasData. The array is built once when the views are
            // retrieved and is captured by the click handler.
            var medias = this.EntitieViewModel?.Partenaire?.Media?.Where(p => p.TypeMedia == MediaImageTypeEnum.Galerie)?.ToArray();
            var nbColumn = 2;
            var layoutManager = new GridFlowLayoutManager(this.Context, nbColumn);

            // Screen size in pixels, used to request full-size image URLs for the gallery.
            var imageWidth = this.Resources.DisplayMetrics.WidthPixels;
            var imageHeight = this.Resources.DisplayMetrics.HeightPixels;

            this.Adapter = new MediasListAdapter(this.EntitieViewModel.MediaService, onItemClick: item =>
            {
                // The adapter is rebuilt from medias, so an item's index matches its index in
                // medias; tapping the third tile opens the gallery at index 2.
                var position = this.Adapter.Items.IndexOf(item);
                var images = medias.Select(p => this.EntitieViewModel.MediaService.GetMediaUrl(p.IdMedia.ToString(), imageWidth, imageHeight)).ToArray();

                this.Activity.PresentGallery(images, selectedIndex: position);
            });

            var recyclerView = rootView.FindViewById<RecyclerView>(Resource.Id.recyclerView);
            recyclerView.SetLayoutManager(layoutManager);
            recyclerView.HasFixedSize = true;
            recyclerView.SetAdapter(this.Adapter);
            this.Adapter.Rebuild(medias);

            // Hidden until the activity has sized and positioned all sections.
            rootView.Visibility = ViewStates.Invisible;
        }
    }
}
