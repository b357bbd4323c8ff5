/*
 * Binds category rows to a list: each row shows the category name, a round font icon and a delete
 * button. The rows come from an observable collection that Rebuild replaces in one call. Each
 * delete button stores its row position in its Tag. A shared click handler reads that position
 * back and passes the matching category to OnDeleteItemClicked.
 */
using Android.App;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Android.Animation;
using Brivilor.Common.Models;
using Brivilor.Droid.Core.Adapters;
using Brivilor.Droid.Core.Helpers;
using Brivilor.Droid.Core.IconFonts;
using Brivilor.Droid.Core.Theme;
using Brivilor.Common.Models.Brivilor;
using Brivilor.Droid.Core.UI;
using Brivilor.Droid.Core.UI.Controls;
using Brivilor.Core.Models;
using System;
using System.Collections.Generic;
using Brivilor.Droid.Core.Extensions;

namespace Brivilor.Droid.Adapters
{
    public class ActivitiesListAdapter : ObservableCollectionAdapter<Categorie>
    {
        /// <summary>
        /// The cast always succeeds because the constructor passes a RangeObservableCollection to
        /// the base class as its backing collection.
        /// </summary>
        new public RangeObservableCollection<Categorie> Items => (RangeObservableCollection<Categorie>)base.Items;

        public Action<Categorie> OnDeleteItemClicked { get; set; }

        public ActivitiesListAdapter(Activity context, int resource = Resource.Layout.placetype_row_layout) : base(context, resource, new RangeObservableCollection<Categorie>())
        {
        }

        protected override void PrepareView(Categorie item, View view, int position, bool isNew)
        {
            view.FindViewById<FontTextView>(Resource.Id.name).Text = item.Name;

            int picSize = 32;
            int contourWidth = Resource.Color.listViewBackground;
            var iconBackgroundColor = item.Class.GetCatIconColor();

            var iconInfo = new IconInfo() { FontIconClass = item.Pins.FontIconClass };
            // The icon is a 32-unit round image, built from the pin's font icon class and filled
            // with the colour that the category's Class maps to.
            view.FindViewById<ImageView>(Resource.Id.image).SetImageBitmap(iconInfo.CreateRoundImage(view.Context, iconBackgroundColor, 2, contourWidth, picSize));

            var deleteButton = view.FindViewById<FontButton>(Resource.Id.buttonDelete);
            deleteButton.Visibility = ViewStates.Visible;
            // The position is written on every call, while the handler is attached only when isNew
            // is true. A view that is prepared again therefore keeps one subscription, and that
            // subscription reads the row's current position.
            deleteButton.Tag = position;
            if (isNew)
            {
                deleteButton.Click += DeleteButtonClicked;
            }

            // Converts 10 dp to pixels, so the vertical padding looks the same across screen
            // densities.
            int padding = (int)Context.PxFromDp(10);
            view.SetPadding(0, padding, 0, padding);
        }

        public void Rebuild(IList<Categorie> items)
        {
            // Swaps the whole item set through SetItems rather than adding items one at a time.
            Items.SetItems(items);
        }

        private void DeleteButtonClicked(object sender, EventArgs e)
        {
            var tag = (sender as FontButton)?.Tag;
            // A sender that is not a FontButton, or a button with no Tag, leaves activity null,
            // and no callback runs.
            int? activity = tag == null ? null : (int)tag;

            if (activity != null)
                OnDeleteItemClicked?.Invoke(this[activity.Value]);
        }
    }
}
