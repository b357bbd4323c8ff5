/*
 * Shows a list of media items in a RecyclerView: Rebuild replaces the list and refreshes
 * everything, and each row is bound by EntiteMediaItemViewHolder. The holder sizes the image to
 * half the screen width less margins, asks the media service for a URL at that size, loads it with
 * Picasso and sends clicks to the supplied callback with the row's item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Brivilor.Common.Models.Brivilor;
using Brivilor.Common.Services.Medias;
using Brivilor.Droid.Core.Adapters;
using Brivilor.Droid.Core.Extensions;
using Brivilor.Droid.Extensions;

namespace Brivilor.Droid.Adapters
{
    public class MediasListAdapter : RecyclerView.Adapter
    {
        IMediaService mediaService;
        public Action<EntiteMedia> OnItemClick { get; }
        public MediasListAdapter(IMediaService mediaService, Action<EntiteMedia> onItemClick)
        {
            this.mediaService = mediaService;
            OnItemClick = onItemClick;
        }

        public List<EntiteMedia> Items { get; private set; }
        public override int ItemCount => Items?.Count ?? 0;

        public void Rebuild(IEnumerable<EntiteMedia> items)
        {
            // ToList takes a snapshot of the sequence; a null argument leaves Items null, which
            // ItemCount reports as 0.
            Items = items != null ? items.ToList() : null;
            NotifyDataSetChanged();
        }

        public EntiteMedia GetItem(int position)
        {
            return Items[position];
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            return new EntiteMediaItemViewHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.MediasListItemRow, parent, false));
        }
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            if (holder is EntiteMediaItemViewHolder viewHolder)
            {
                viewHolder.BindView(GetItem(position), this.mediaService, position, OnItemClick);
            }
        }
    }



    public class EntiteMediaItemViewHolder : RecyclerView.ViewHolder
    {
        public EntiteMediaItemViewHolder(View itemView)
            : base(itemView) { }
        /// <summary>
        /// Constructor used by the Xamarin.Android runtime when it wraps an existing Java object.
        /// </summary>
        public EntiteMediaItemViewHolder(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }


        public void BindView(EntiteMedia item, IMediaService mediaService, int position, Action<EntiteMedia> onItemClick)
        {
            var view = this.ItemView;
            var img = view.FindViewById<ImageView>(Resource.Id.imgMedia);
            // Half of the screen width after removing the main margin plus 5 dp on each side,
            // truncated to an int. Example: on a 1080 px screen with a 32 px margin and 5 dp equal
            // to 15 px, (1080 - (32 + 15) * 2) / 2 = 493. The same value is used as width and
            // height in the URL request.
            int pictureWidth = (int)(((view.Context.Resources.DisplayMetrics.WidthPixels - ((view.Context.Resources.GetDimensionPixelSize(Resource.Dimension.fragmentMainMargin) + view.Context.PxFromDp(5f)) * 2)) / 2f));
            view.SetBackgroundResource(Resource.Drawable.background_selector);
            // Setting a listener on each bind replaces the one left from the row's previous item,
            // so clicks report the item now shown.
            view.SetOnClickListener(new ClickListener(() => onItemClick?.Invoke(item)));
            string url = mediaService.GetMediaUrl(item, pictureWidth, pictureWidth);
            PicassoBuilder.With(img.Context).Load(url).NoPlaceholder().Into(img, () => { });
        }
    }
}
