/*
 * Feeds a RecyclerView with offers and tracks at most one expanded row. Rebuild replaces the list
 * and SelectItem toggles the selected index; both redraw every row. Each bind hands the holder its
 * Price, whether its row is selected, and the shared click callback.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Android.Graphics;
using Android.Text;
using Android.Views;
using Android.Widget;
using Brivilor.Droid.Core.Adapters;
using Brivilor.Droid.Core.UI.Controls;
using Brivilor.Droid.Core.UI.Extensions;
using Brivilor.Droid.Core.IconFonts;
using AndroidX.RecyclerView.Widget;
using Brivilor.Common.Models.Brivilor;

namespace Brivilor.Droid.Adapters
{
    public class OffersListAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// Null means no row is expanded. Rebuild does not reset it, so after new data it refers to
        /// whatever offer sits at that index.
        /// </summary>
        public int? SelectedRowIndex { get; set; }

        public List<Price> Items { get; private set; }

        /// <summary>
        /// A null list, as after Rebuild(null), counts as empty.
        /// </summary>
        public override int ItemCount => Items?.Count ?? 0;

        public Action<Price> OnItemClick { get; }

        public OffersListAdapter(Action<Price> onItemClick)
        {
            OnItemClick = onItemClick;
        }

        public void Rebuild(IEnumerable<Price> offers)
        {
            Items = offers?.ToList();
            NotifyDataSetChanged();
        }

        /// <summary>
        /// Choosing the selected row again collapses it; any other row becomes the only selected
        /// one. Always returns true.
        /// </summary>
        public bool SelectItem(int position)
        {
            if (SelectedRowIndex == position)
            {
                SelectedRowIndex = null;
            }
            else
            {
                SelectedRowIndex = position;
            }

            NotifyDataSetChanged();
            return true;
        }

        public Price GetItem(int position)
        {
            return Items[position];
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.single_offer, parent, false);
            return new OfferListItemViewHolder(view);
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            if (holder is OfferListItemViewHolder viewHolder)
            {
                viewHolder.BindView(GetItem(position), position, SelectedRowIndex == position, OnItemClick);
            }
        }
    }
}
