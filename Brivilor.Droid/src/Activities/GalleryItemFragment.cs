/*
 * Shows one gallery image loaded from a URL with Picasso, with a loader over it until the image
 * arrives. The URL lives in the fragment's arguments bundle, not a field, so a fragment recreated
 * through the parameterless constructor still finds it.
 */
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using Brivilor.Droid.Activities;
using Brivilor.Droid.Core.Activities;
using Brivilor.Droid.Core.Extensions;
using Brivilor.Droid.Core.UI;
using Brivilor.Droid.Extensions;

namespace Brivilor.Droid.Activities
{
    public class GalleryItemFragment : FragmentBase, ILoaderController
    {
        const string ImageUrlKey = "image_url";

        View _loaderView;

        public string ImageUrl => Arguments?.GetString(ImageUrlKey);

        protected override int ResourceLayoutId => Resource.Layout.fragment_gallery_item;

        public bool ShouldShowLoader { get; set; }

        /// <summary>
        /// Looked up on first access and cached. The fragment's View must already exist by then.
        /// </summary>
        public View LoaderView => _loaderView ?? (_loaderView = View.FindViewById(Resource.Id.layout_loader));

        public GalleryItemFragment()
        {
        }

        public GalleryItemFragment(string imageUrl)
        {
            var args = new Bundle();
            args.PutString(ImageUrlKey, imageUrl);
            Arguments = args;
        }

        protected override void RetrieveViews(View rootView)
        {
            // Shown before the request starts; only the Picasso completion callback hides it.
            this.ShowLoader((string)null, true, true, true);

            var imgView = rootView.FindViewById<ImageView>(Resource.Id.img_gallery_item_picture);

            // With an empty or missing URL no image request is made.
            if (!string.IsNullOrEmpty(ImageUrl))
            {
                PicassoBuilder.With(imgView.Context, null).Load(this.ImageUrl).NoPlaceholder().Into(imgView, () =>
                {
                    this.HideLoader();
                });
            }
        }
    }
}
