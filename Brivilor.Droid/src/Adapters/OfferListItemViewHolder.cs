/*
 * Binds one offer row: name, price, chevron and description. The description area and the
 * highlighted background show only for the selected row, and a click reports the bound Price to
 * the adapter's callback.
 */
using System;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Brivilor.Droid.Core.Adapters;
using Brivilor.Droid.Core.IconFonts;
using Brivilor.Droid.Core.UI.Controls;
using Brivilor.Common.Models.Brivilor;

namespace Brivilor.Droid.Adapters
{
    public class OfferListItemViewHolder : RecyclerView.ViewHolder
    {
        private bool _isBound;

        public OfferListItemViewHolder(View itemView) : base(itemView) { }

        public void BindView(Price item, int position, bool isSelected, Action<Price> onItemClick)
        {
            View view = ItemView;
            bool isNew = !_isBound;

            // Horizontal padding is reset from a dimension on every bind; top and bottom padding
            // are kept.
            int jPadding = view.Context.Resources.GetDimensionPixelSize(Resource.Dimension.item_jpadding);
            view.SetPadding(jPadding, view.PaddingTop, jPadding, view.PaddingBottom);

            // A new listener on each bind, so the click reports the item bound now, not one from
            // before reuse.
            view.SetOnClickListener(new ClickListener(() => { onItemClick?.Invoke(item); }));

            view.FindViewById<FontTextView>(Resource.Id.offeritem_title).Text = item.Name;
            // A price of 0 shows Gratuit; other prices use no decimals and the current culture's
            // grouping.
            view.FindViewById<FontTextView>(Resource.Id.offeritem_price).Text = item.PriceValue == 0 ? "Gratuit" : string.Format("{0:N0} €", item.PriceValue);
            view.FindViewById<FontTextView>(Resource.Id.offeritem_chevron).DisplayIcon(isSelected ? "fas-chevron-down" : "fas-chevron-right");
            view.FindViewById<FontTextView>(Resource.Id.offeritem_description).Text = item.Description;
            view.FindViewById(Resource.Id.offeritem_content).Visibility = !isSelected ? ViewStates.Gone : ViewStates.Visible;
            int resId = isSelected ? Resource.Color.cardview_shadow : Resource.Drawable.background_with_border;
            view.SetBackgroundResource(resId);

            _isBound = true;
        }
    }
}
