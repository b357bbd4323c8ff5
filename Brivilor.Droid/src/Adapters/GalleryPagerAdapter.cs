using AndroidX.Fragment.App;
using Android.Widget;
using System.Collections.Generic;
using System.Linq;
using Brivilor.Droid.Activities;

namespace Brivilor.Droid.Adapters
{
    /// <summary>
    /// Gallery Adapter.
    /// </summary>
    public class GalleryPagerAdapter
        : FragmentStatePagerAdapter
    {
        /// <summary>
        /// Gets the activity.
        /// </summary>
        /// <value>The activity.</value>
        public GalleryActivity Activity { get; }

        /// <summary>
        /// Gets the items.
        /// </summary>
        /// <value>The items.</value>
        public List<string> Items { get; private set; }
        /// <summary>
        /// The page to show first; this adapter only stores it.
        /// </summary>
        public int SelectedIndex { get; private set; }

        /// <summary>
        /// Gets the count.
        /// </summary>
        /// <value>The count.</value>
        public override int Count => this.Items?.Count ?? 0;

        /// <summary>
        /// Initializes a new instance of the <see cref="Brivilor.Droid.Adapters.GalleryPagerAdapter"/> class.
        /// </summary>
        /// <param name="activity">Activity.</param>
        /// <param name="imageUrls">Image urls.</param>
        public GalleryPagerAdapter(GalleryActivity activity, IEnumerable<string> imageUrls, int selectedIndex)
            : base(activity.SupportFragmentManager)
        {
            this.Activity = activity;
            this.Items = imageUrls?.ToList();
            this.SelectedIndex = selectedIndex;
        }

        /// <summary>
        /// Gets the item.
        /// </summary>
        /// <returns>The item.</returns>
        /// <param name="position">Position.</param>
        public override Fragment GetItem(int position)
        {
            // Creates fragments in order up to the requested position, so the activity's Fragments
            // list always stays indexed by page. Jumping ahead to page 3 first builds pages 0 to
            // 3.
            while (this.Activity.Fragments.Count <= position)
            {
                this.CreateFragment(this.Activity.Fragments.Count);
            }

            return this.Activity.Fragments[position];
        }

        /// <summary>
        /// Creates the fragment.
        /// </summary>
        /// <param name="position">Position.</param>
        private void CreateFragment(int position)
        {
            // Items must hold at least position + 1 URLs. With null Items, Count is 0, so the
            // pager should not ask for a page.
            var fragment = new GalleryItemFragment(this.Items[position]);
            this.Activity.Fragments.Add(fragment);
        }
    }
}
