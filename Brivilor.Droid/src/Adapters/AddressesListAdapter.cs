/*
 * Shows a list of addresses, each row with the address name, a street line, a "zip, city" line and
 * a delete button that hands the row's address to OnDeleteItemClicked. Items is the
 * RangeObservableCollection created in the constructor, and Rebuild replaces its contents through
 * SetItems.
 */
using System;
using System.Linq;
using Android.App;
using Android.Views;
using Brivilor.Core.Models;
using Brivilor.Droid.Core.UI.Controls;
using Brivilor.Common.Models.Brivilor;
using Java.Lang;
using Brivilor.Droid.Core.Adapters;
using Brivilor.Droid.Core.Extensions;
using IColor = System.Drawing.Color;
using Color = Android.Graphics.Color;

namespace Brivilor.Droid.Adapters
{
    public class AddressesListAdapter : ObservableCollectionAdapter<Address>
    {
        public RangeObservableCollection<Address> Items => (RangeObservableCollection<Address>)base.Items;
        public Action<Address> OnDeleteItemClicked { get; set; }

        public AddressesListAdapter(Activity context, int resource = Resource.Layout.address_item) : base(context, resource, new RangeObservableCollection<Address>())
        {
        }

        protected override void PrepareView(Address item, View view, int position, bool isNew)
        {
            var actualAddress = item;

            // Blank parts are dropped before each join. A Zip_Code of "75001" with an empty City
            // gives just "75001", and an address with no street gives only the second line, with
            // no leading newline.
            var firstLine = string.Join(", ", new[]
                {
                    actualAddress?.Address_1
                }.Where(p => !string.IsNullOrWhiteSpace(p))
                .ToArray());

            var secondLine = string.Join(", ", new[]
                {
                    actualAddress?.Zip_Code,
                    actualAddress?.City
                }.Where(p => !string.IsNullOrWhiteSpace(p))
                .ToArray());

            var fullText = string.Join(Environment.NewLine, new[]
                {
                    firstLine,
                    secondLine
                }.Where(p => !string.IsNullOrWhiteSpace(p))
                .ToArray());
            
            view.FindViewById<FontTextView>(Resource.Id.name).Text = actualAddress.Name;
            view.FindViewById<FontTextView>(Resource.Id.address_value).Text = fullText;
            var btDelete = view.FindViewById<FontButton>(Resource.Id.buttonDelete);
            btDelete.Visibility = ViewStates.Visible;
            // The position is written to the tag on every bind, because a recycled view keeps its
            // button but shows another row. The click handler reads the position back from here.
            btDelete.Tag = position;
            
            // The handler is attached only when the view is first created, so each button has one
            // subscription however often it is reused. Subscribing on every bind would fire the
            // callback several times.
            if (isNew)
            {
                btDelete.Click += DeleteButtonClicked;
            }

            // Padding is set in pixels: 10 dp converted for top and bottom, and the medium global
            // margin dimension for left and right.
            var verticalPadding = (int)Context.PxFromDp(10);
            var horizontalPadding = (int)Context.Resources.GetDimension(Resource.Dimension.margin_global_medium);
            
            view.SetPadding(horizontalPadding, verticalPadding, horizontalPadding, verticalPadding);
        }

        public void Rebuild(System.Collections.Generic.IList<Address> items)
        {
            Items.SetItems(items);
        }

        private void DeleteButtonClicked(object sender, EventArgs e)
        {
            var tag = (sender as FontButton)?.Tag;
            // With no tag, the item is null and no callback runs. Otherwise the stored position
            // indexes the adapter to fetch the address.
            var item = tag != null ? (int)tag : (int?)null;
            if (item != null)
            {
                OnDeleteItemClicked?.Invoke(this[item.Value]);
            }
        }
    }
}
