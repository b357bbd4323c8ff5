/*
 * Shows a set of images in a swipeable pager, opening at a chosen image. Initialize builds the
 * adapter and works whether it is called before or after OnCreate. If it is called before,
 * OnCreate attaches the stored adapter once the pager exists; if after, Initialize attaches it to
 * the existing pager directly.
 */
using System.Collections.Generic;
using Android.App;
using Android.OS;
using AndroidX.ViewPager.Widget;
using Brivilor.Droid.Activities;
using Brivilor.Droid.Adapters;
using Brivilor.Droid.Core.Activities;
using Brivilor.Droid.Core.Extensions;
using Brivilor.Droid.Core.UI.Controls;

namespace Brivilor.Droid.Activities
{
    [Activity(Theme = "@style/Theme.App",
        ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.Keyboard | Android.Content.PM.ConfigChanges.KeyboardHidden,
        WindowSoftInputMode = Android.Views.SoftInput.AdjustResize)]
    public class GalleryActivity : FragmentActivityBase
    {
        ViewPager _viewPager;
        /// <summary>
        /// Null until Initialize runs.
        /// </summary>
        public GalleryPagerAdapter Adapter { get; private set; }

        public override int ResourceIdFragmentContainer => Resource.Id.layout_fragment_container;

        protected override int ResourceLayoutId => Resource.Layout.activity_gallery;

        protected override int ResourceIdLoaderView => Resource.Id.layout_loader;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            FindViewById<FontButton>(Resource.Id.btn_gallery_back).Click += (s, e) => this.Finish();

            // The pager is found by the same id the base class uses as the fragment container.
            _viewPager = FindViewById<ViewPager>(ResourceIdFragmentContainer);
            // Assigns null when Initialize has not been called yet; a later Initialize call sets
            // the real adapter.
            _viewPager.Adapter = Adapter;

            // The null-conditional comparison is false when Adapter is null. Index 0 is the
            // pager's default page, so only a later index needs a jump.
            if (Adapter?.SelectedIndex > 0)
                _viewPager.SetCurrentItem(Adapter.SelectedIndex, false);
        }

        public void Initialize(IEnumerable<string> imageUrls, int selectedIndex)
        {
            Adapter = new GalleryPagerAdapter(this, imageUrls, selectedIndex);

            if (_viewPager != null)
            {
                _viewPager.Adapter = Adapter;
                // Passing false turns off the scroll animation, so the pager opens directly on the
                // chosen image.
                if (Adapter.SelectedIndex > 0)
                    _viewPager.SetCurrentItem(Adapter.SelectedIndex, false);
            }
        }
    }
}
