/*
 * Binds one row of the search results grid and picks the binding routine by the row's runtime
 * type. Place rows get their text, category icons, distance, itinerary and favorite buttons, and a
 * picture. Invite rows get a button that opens the invite screen, and other rows keep their
 * inflated layout. Buttons keep the row's index in Tag and look the row up through the adapter
 * when clicked, so each handler is attached once and still acts on whatever row the recycled
 * holder now shows.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Android.Graphics;
using Android.Media;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Brivilor.Common.Models;
using Brivilor.Core.ViewModels.List;
using Brivilor.Droid.Activities;
using Brivilor.Droid.Core;
using Brivilor.Droid.Core.Activities;
using Brivilor.Droid.Core.Adapters;
using Brivilor.Droid.Core.Extensions;
using Brivilor.Droid.Core.Helpers;
using Brivilor.Droid.Core.IconFonts;
using Brivilor.Droid.Core.UI.Controls;
using Brivilor.Droid.Extensions;
using Refit;
using Resource = Brivilor.Droid.Resource;
using Brivilor.Common.ViewModels;
using Brivilor.Droid.Core.Theme;
using Brivilor.Common.Services.Medias;

namespace Brivilor.Droid.Adapters
{
    public class SearchResultViewHolder : RecyclerView.ViewHolder
    {
        public SearchResultsListAdapter Adapter { get; }

        /// <summary>
        /// Stays false until the first BindView completes. The isNew flag taken from it stops Click
        /// handlers from being added again each time RecyclerView rebinds this holder.
        /// </summary>
        bool _isBound;
        /// <summary>
        /// Holds the last place item bound here, compared by reference so a repeated rebind can be
        /// skipped.
        /// </summary>
        SelectableItem<Brivilor.Common.Models.SearchResult> _lastItem;

        public SearchResultViewHolder(SearchResultsListAdapter adapter, View itemView) : base(itemView)
        {
            Adapter = adapter;
        }

        /// <summary>
        /// The Android runtime uses this constructor to wrap an existing Java object; Adapter stays
        /// null on this path.
        /// </summary>
        public SearchResultViewHolder(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public void BindView(ISearchResultRow item, int position, Action<SelectableItem<Brivilor.Common.Models.SearchResult>> onItemClick, Dictionary<string, byte[]> imageCache)
        {
            var view = ItemView;
            var isNew = !_isBound;

            if (item is SearchResultPlaceRow placeRow)
            {
                BindItemView(placeRow, view, isNew, position, onItemClick, imageCache);
            }
            else if (item is SearchResultInvitAssoRow)
            {
                BindInvitAssoView(view, isNew, position);
            }
            else
            {
                BindLoaderView(view, isNew, position);
            }

            _isBound = true;
        }

        void BindItemView(SearchResultPlaceRow placeRow, View view, bool isNew, int position, Action<SelectableItem<Brivilor.Common.Models.SearchResult>> onItemClick, Dictionary<string, byte[]> imageCache)
        {
            var item = placeRow.DataItem;

            view.SetBackgroundResource(Resource.Color.white);
            // SetOnClickListener replaces any earlier listener. Unlike the += handlers below, it
            // is set on every bind and captures the current item.
            view.SetOnClickListener(new ClickListener(() => onItemClick?.Invoke(item)));

            var viewFavorite = view.FindViewById<FontButton>(Resource.Id.SearchResult_ViewFavorite);
            // A rebind of the same item is skipped unless its favorite flag differs from the
            // button, for example after ToggleFavorite calls NotifyDataSetChanged. The click
            // listener above is already refreshed before this return.
            if (_lastItem == item && viewFavorite.Selected == item.Model.Favorite)
            {
                return;
            }

            _lastItem = item;

            var addressLines = new[] {
                item.Model.Address?.Address_1,
                item.Model.Address?.Zip_Code,
                item.Model?.Address?.City
            };

            var distance = item?.Model?.Address_Distance ?? 0;
            // This is the index in the adapter's row list, with invite rows counted. It is stored
            // in button tags and turned back into a row by ItemFromTag; IndexOf gives -1 if the
            // row is absent, and ItemFromTag maps that to null.
            var position2 = Adapter.Items.IndexOf(placeRow);

            view.Tag = 1;

            // Place name
            var imageName = view.FindViewById<FontTextView>(Resource.Id.SearchResult_ImageName);

            imageName.SetMaxLines(2);
            imageName.Ellipsize = TextUtils.TruncateAt.End;
            imageName.Text = item?.Model?.Entite?.Name;

            // Place address
            var imageAddress = view.FindViewById<FontTextView>(Resource.Id.SearchResult_ImageAddress);
            // Blank parts are dropped before joining, so a missing zip code leaves only the street
            // and the city, separated by one comma.
            imageAddress.Text = string.Join(", ", addressLines.Where(p => !string.IsNullOrWhiteSpace(p)).ToArray());

            var imageType = view.FindViewById<FontTextView>(Resource.Id.SearchResult_ImageType);
            imageType.DisplayIcons(item.Model.Categories.Select(p => IconInfo.From(p)).ToArray(), " ");

            var btnItinary = view.FindViewById<FontButton>(Resource.Id.SearchResult_Itinary);
            btnItinary.DisplayIcon("mdi-directions", "Itinéraire");
            btnItinary.Visibility = item?.Model?.Address?.Latitude_Localisation != null && item?.Model?.Address?.Longitude_Localisation != null && distance != 0 ? ViewStates.Visible : ViewStates.Gone;
            btnItinary.Tag = position2;

            if (isNew)
            {
                // The handler reads the sender's Tag at click time instead of capturing placeRow,
                // so it stays correct after the holder is recycled for another position.
                btnItinary.Click += (s, e) =>
                {
                    Adapter.Fragment.ShowItinary((Adapter.ItemFromTag(((FontButton)s).Tag) as SearchResultPlaceRow)?.DataItem?.Model, btnItinary);
                };
            }

            // Distance
            var lblDistance = view.FindViewById<FontTextView>(Resource.Id.SearchResult_Distance);
            lblDistance.Visibility = distance == 0 ? ViewStates.Gone : ViewStates.Visible;
            // N1 gives one decimal in the current culture: 12.26 becomes 12.3km when the culture
            // uses a dot separator.
            if (distance > 0)
            {
                lblDistance.DisplayIcon("mdi-map-marker", 
                    string.Format("{0:N1}km", distance));
            }

            viewFavorite.Tag = position2;

            viewFavorite.DisplayIcon(item.Model.Favorite ? "{fas-heart}" : "{far-heart}");

            viewFavorite.Selected = item.Model.Favorite;

            if (isNew)
            {
                // The row is looked up from Tag in the same way as the itinerary button. The heart
                // changes only when a later rebind sees the new Favorite value.
                viewFavorite.Click += (s, e) =>
                {
                    Adapter.ToggleFavorite((Adapter.ItemFromTag(((FontButton)s).Tag) as SearchResultPlaceRow)?.DataItem?.Model);
                };
            }

            // Picture
            var imgPicture = view.FindViewById<ImageView>(Resource.Id.SearchResult_ImagePicture);
            var mainColorInfo = Adapter.Fragment.MediaService.GetMainIcon(item.Model);

            if (mainColorInfo == null)
            {
                // With no category icon, the bitmap left over from a recycled row is cleared.
                imgPicture.SetImageBitmap(null);
            }
            else
            {
                var colorImgId = Resource.Color.white;
                var cardBackground = AppTheme.GetCatIconColor(mainColorInfo.CategoryClass, Resource.Color.transparent);
                var iconInfoMinSize = Adapter.Fragment.Context.DpFromPx(Adapter.Fragment.Context.Resources.GetDimension(Resource.Dimension.ImageRowPictureHeight));
                // Multi-color icons use the full picture height in dp and others use half of it,
                // so an 80 dp height gives 80 or 40.
                var iconSize = (int)Math.Floor(mainColorInfo.IsMultiColorIcon ? iconInfoMinSize : iconInfoMinSize / 2.0f);

                imgPicture.SetScaleType(ImageView.ScaleType.CenterInside);
                imgPicture.SetBackgroundResource(cardBackground);
                imgPicture.SetImageBitmap(mainColorInfo.ToBitmap(Adapter.Fragment.Context, iconSize, colorImgId));
            }

            // The same dimension, kept in pixels, sets both sides of the requested thumbnail.
            var thumbSize = (int)Adapter.Fragment.Context.Resources.GetDimension(Resource.Dimension.ImageRowPictureHeight);
            var mediaUrl = Adapter.Fragment.MediaService.GetMediaUrl(item.Model, thumbSize, thumbSize);

            if (!string.IsNullOrEmpty(mediaUrl))
            {
                // A cached non-empty byte array is decoded directly and the method returns without
                // calling the loader. A missing or empty entry falls through to a network load.
                if (imageCache.TryGetValue(mediaUrl, out var data))
                {
                    if (data != null && data.Length > 0)
                    {
                        var image = BitmapFactory.DecodeByteArray(data, 0, data.Length);

                        imgPicture.SetScaleType(ImageView.ScaleType.FitCenter);
                        imgPicture.SetImageBitmap(image);
                        imgPicture.SetBackgroundResource(Resource.Color.black);
                        return;
                    }
                }

                // The loader receives the shared cache dictionary and the bind position. Its
                // callback gives the loaded picture the same FitCenter-on-black look as the cached
                // path.
                imgPicture.Context.With(null, imageCache)
                    .Load(mediaUrl)
                    .NoPlaceholder()
                    .NoFade()
                    .Into(imgPicture, position, () =>
                    {
                        imgPicture.SetScaleType(ImageView.ScaleType.FitCenter);
                        imgPicture.SetBackgroundResource(Resource.Color.black);
                    }, null);
            }
        }

        void BindInvitAssoView(View view, bool isNew, int position)
        {
            // Only the first bind attaches the handler. The action does not depend on the row, so
            // later binds need nothing.
            if (isNew)
            {
                var btnInvitAsso = view.FindViewById<FontButton>(Resource.Id.SearchResult_InvitAsso_Add);

                btnInvitAsso.Click += (s, e) =>
                {
                    Adapter.Fragment.ShowInvitAsso();
                };
            }
        }

        void BindLoaderView(View view, bool isNew, int position)
        {
        }
    }
}
