/*
 * Lists family member profiles from a range collection that the adapter creates itself, showing
 * each full name and, when known, the birth date with the age. Each row's delete button keeps its
 * position in Tag. A click looks the profile up by that position and passes it to
 * OnDeleteItemClicked, which does the removal if any. Rebuild replaces the whole collection in one
 * call.
 */
using Android.App;
using Android.Views;
using Brivilor.Common.Models;
using Brivilor.Common.Models.Brivilor;
using Brivilor.Core.Extensions;
using Brivilor.Core.Models;
using Brivilor.Droid.Core.Adapters;
using Brivilor.Droid.Core.Extensions;
using Brivilor.Droid.Core.UI.Controls;
using System;
using System.Collections.Generic;

namespace Brivilor.Droid.Adapters
{
    public class UserFamilyListAdapter : ObservableCollectionAdapter<UserProfil>
    {
        /// <summary>
        /// The cast holds because the constructor passes a RangeObservableCollection to the base.
        /// </summary>
        public new RangeObservableCollection<UserProfil> Items => (RangeObservableCollection<UserProfil>)base.Items;

        public Action<UserProfil> OnDeleteItemClicked { get; set; }

        public UserFamilyListAdapter(Activity context, int resource = Resource.Layout.AdapterRowUserFamily) : base(context, resource, new RangeObservableCollection<UserProfil>())
        {
        }

        protected override void PrepareView(UserProfil item, View view, int position, bool isNew)
        {
            var itemItem = item;
            var details = string.Empty;

            if (itemItem.Birthday.HasValue)
            {
                var age = itemItem.Birthday.Value.GetYears();

                // A birthday of 05/03/2010 with GetYears returning 3 gives "Né le 05/03/2010 (3
                // ans)". Ages 0 and 1 get no plural s.
                details = string.Format("Né le {0:dd/MM/yyyy} ({1} an{2})", itemItem.Birthday.Value, age, age > 1 ? "s" : string.Empty);
            }

            view.FindViewById<FontTextView>(Resource.Id.FamilyLigne_LastName).Text = string.Format("{0} {1}", itemItem.FirstName, itemItem.LastName);
            view.FindViewById<FontTextView>(Resource.Id.FamilyLigne_Birthday).Text = details;

            var deleteButton = view.FindViewById<FontButton>(Resource.Id.FamilyLigne_Delete);

            deleteButton.Visibility = ViewStates.Visible;
            deleteButton.Tag = position;

            // The handler is attached once per view and reads Tag when clicked, so a reused view
            // reports the profile it currently shows.
            if (isNew)
            {
                deleteButton.Click += DeleteButtonClicked;
            }

            // Each row gets 10 dp of padding above and below, and FormItemMargin pixels at each
            // side.
            var padding = (int)Context.PxFromDp(10.0f);
            var margin = (int)Context.Resources.GetDimension(Resource.Dimension.FormItemMargin);

            view.SetPadding(margin, padding, margin, padding);
        }

        public void Rebuild(IList<UserProfil> items)
        {
            Items.SetItems(items);
        }

        void DeleteButtonClicked(object sender, EventArgs e)
        {
            var tag = (sender as FontButton)?.Tag;
            var position = tag == null ? (int?)null : (int)tag;

            if (position != null)
            {
                OnDeleteItemClicked?.Invoke(this[position.Value]);
            }
        }
    }
}
