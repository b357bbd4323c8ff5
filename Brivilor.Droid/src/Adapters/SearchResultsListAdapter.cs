/*
 * Feeds a RecyclerView of search results from the fragment's list view model. Changes to the
 * collection rebuild a flat row list, with invite rows inserted when enabled, and changes to
 * IsLoading show the loader overlay. Scrolling asks for the next page when the end of the list is
 * within one page, and records which page is at the top once scrolling stops. View work runs
 * through InvokeOnMainThread, while favorite toggles and page loads run in the background.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.Specialized;
using System.Linq;
using Android.Graphics;
using Android.Media;
using Android.Text;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Brivilor.Common.Models;
using Brivilor.Core.Models;
using Brivilor.Core.ViewModels.List;
using Brivilor.Droid.Activities;
using Brivilor.Droid.Adapters;
using Brivilor.Droid.Core;
using Brivilor.Droid.Core.Adapters;
using Brivilor.Droid.Core.Extensions;
using Brivilor.Droid.Core.Helpers;
using Brivilor.Droid.Core.IconFonts;
using Brivilor.Droid.Core.Theme;
using Brivilor.Droid.Core.UI.Controls;
using Brivilor.Droid.Extensions;
using Brivilor.Common.ViewModels;
using Brivilor.Common.Services.Medias;
using Brivilor.Core;
using Brivilor.Core.Helpers;

namespace Brivilor.Droid.Adapters
{
    public class SearchResultsListAdapter : RecyclerView.Adapter
    {
        public const int ViewTypeSearchResult = 1;
        public const int ViewTypeInvitAsso = 2;
        public const int ViewTypeLoader = 3;

        /// <summary>
        /// Holds thumbnail bytes keyed by media URL, shared by every holder for the adapter's
        /// lifetime.
        /// </summary>
        Dictionary<string, byte[]> _imageCache = new Dictionary<string, byte[]>();
        bool _isLoading;
        bool _enableInvitAsso;

        public SearchResultsListFragment Fragment { get; }

        public Action<SelectableItem<Brivilor.Common.Models.SearchResult>> OnItemClick { get; }

        /// <summary>
        /// Holds the rows built by ReloadData. It is null before the first rebuild, and ItemCount
        /// then reports zero.
        /// </summary>
        public List<ISearchResultRow> Items { get; private set; }

        public override int ItemCount => Items?.Count ?? 0;

        public SearchResultsListAdapter(SearchResultsListFragment fragment, Action<SelectableItem<Brivilor.Common.Models.SearchResult>> onItemClick, bool enableInvitAsso)
        {
            _enableInvitAsso = enableInvitAsso;

            Fragment = fragment;
            OnItemClick = onItemClick;
            Fragment.List.Items.CollectionChanged += OnListCollectionChanged;
            Fragment.List.PropertyChanged += OnListPropertyChanged;
            Fragment.ListView.AddOnScrollListener(new ScrollListener(OnScrollStateChanged));
            // The list counts as loading until its total count is known, so a new adapter shows
            // the loader before any results arrive.
            SetIsLoading(Fragment.List.IsLoading || !Fragment.List.ItemsCount.HasValue);
        }

        public void Rebuild()
        {
            var items = Fragment.List.Items;

            ReloadData(items);

            // Loading is marked finished only when every expected result is present, as with 40
            // items of an ItemsCount of 40. With 20 of 40, the loading state is left as it was.
            if (items != null && Fragment.List.ItemsCount == items.Count())
            {
                SetIsLoading(false);
            }
        }

        public void ReloadData(IEnumerable<SelectableItem<Brivilor.Common.Models.SearchResult>> items)
        {
            // Building the rows, swapping Items and notifying all happen on the main thread, where
            // RecyclerView expects adapter changes.
            Fragment.InvokeOnMainThread(() =>
            {
                var list = new List<ISearchResultRow>();

                if (_enableInvitAsso)
                {
                    var i = 0;
                    var maxPerRow = 6;
                    foreach (var model in items.ToArray())
                    {
                        list.Add(new SearchResultPlaceRow { DataItem = model });

                        i = i + 1;

                        // An invite row follows every sixth place: 13 places give six places, an
                        // invite, six places, an invite and one place, for 15 rows.
                        if (i % maxPerRow == 0)
                        {
                            list.Add(new SearchResultInvitAssoRow { });
                        }
                    }

                    // With fewer than six places no invite has been inserted yet, so one is added
                    // at the end; zero places give a single invite row.
                    if (list.Count < maxPerRow)
                    {
                        list.Add(new SearchResultInvitAssoRow { });
                    }
                }
                else
                {
                    list.AddRange(items.Select(p => new SearchResultPlaceRow { DataItem = p }));
                }

                Items = list;

                NotifyDataSetChanged();

                if (!Fragment.List.IsLoading)
                {
                    // When the first page is freshly loaded, the list scrolls back to the top.
                    // Later pages keep the scroll position.
                    if (Fragment.List.Controller.CurrentPageIndex == 1 && Items.Count > 0)
                    {
                        Fragment.ListView.ScrollToPosition(0);
                    }

                    Fragment.HideLoader();
                }
            });
        }

        public void SetIsLoading(bool isLoading)
        {
            // The field is set at once and read when the posted action runs, so the latest call
            // wins.
            _isLoading = isLoading;

            Fragment.InvokeOnMainThread(() =>
            {
                if (_isLoading)
                {
                    // The loader is shown only while the total count is unknown. Hiding it happens
                    // in ReloadData once loading has ended.
                    if (!Fragment.List.ItemsCount.HasValue)
                    {
                        Fragment.ShowLoader();
                    }
                }
            });
        }

        void OnListPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (string.Equals(e.PropertyName, nameof(Fragment.List.IsLoading)))
            {
                SetIsLoading(Fragment.List.IsLoading);
            }
        }

        void OnListCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // While loading, rows are not rebuilt. Only the loader is updated, and its indicator
            // shows only when no rows are displayed yet.
            if (!Fragment.List.IsLoading)
            {
                Rebuild();
            }
            else
            {
                Fragment.InvokeOnMainThread(() =>
                {
                    Fragment.ShowLoader(showIndicator: (Items?.Count ?? 0) == 0);
                });
            }
        }

        public ISearchResultRow ItemFromTag(Java.Lang.Object tag)
        {
            // The tag holds a row index set during binding. Indexes outside Items, such as -1 from
            // IndexOf, return null.
            var position = (int)tag;

            if (Items.Count <= position || position < 0)
            {
                return null;
            }

            return Items[position];
        }

        public ISearchResultRow GetItem(int position)
        {
            if (position < 0 || position >= Items.Count)
                return null;

            return Items[position];
        }

        public override int GetItemViewType(int position)
        {
            var item = GetItem(position);

            if (item is SearchResultPlaceRow)
            {
                return ViewTypeSearchResult;
            }

            if (item is SearchResultInvitAssoRow)
            {
                return ViewTypeInvitAsso;
            }

            // Any other row type, or a position outside Items, gets the loading layout.
            return ViewTypeLoader;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var layoutResource = Resource.Layout.AdapterRowSearchResult;

            if (viewType == ViewTypeInvitAsso)
            {
                layoutResource = Resource.Layout.AdapterRowSearchResultInvitassociations;
            }
            else if (viewType == ViewTypeLoader)
            {
                layoutResource = Resource.Layout.AdapterRowSearchResultLoading;
            }

            var itemView = LayoutInflater.From(parent.Context)
                .Inflate(layoutResource, parent, false);

            itemView.Tag = viewType;

            return new SearchResultViewHolder(this, itemView);
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            if (holder is SearchResultViewHolder viewHolder)
            {
                viewHolder.BindView(GetItem(position), position, OnItemClick, _imageCache);
            }
        }

        public void ToggleFavorite(Brivilor.Common.Models.SearchResult model)
        {
            // The controller call runs off the main thread. On success every row is rebound, which
            // lets each holder's favorite check pick up the new state; on failure an error popup
            // is shown.
            TaskHelper.RunInBackground(async () =>
            {
                var success = await Fragment.List.Controller.ToggleFavorite(model);

                Fragment.InvokeOnMainThread(() =>
                {
                    if (success)
                    {
                        NotifyDataSetChanged();

                        return;
                    }

                    Fragment.Activity.ShowErrorPopup("Une erreur est survenue.");
                });
            });
        }

        void OnScrollStateChanged(RecyclerView recyclerView, int newState)
        {
            var layoutManager = recyclerView.GetLayoutManager() as GridLayoutManager;
            var firstVisibleItemPosition = layoutManager.FindFirstVisibleItemPosition();
            var lastVisibleItemPosition = layoutManager.FindLastVisibleItemPosition();

            // The next page is requested when the rows after the last visible one number at most
            // one page, with invite rows counted. For example, 40 rows with PageSize 20 and the
            // last visible row at 25 leaves 15, so a page is requested. No request is made while
            // loading or once CurrentPageIndex exceeds PageCount.
            if (lastVisibleItemPosition >= 0 && (Items.Count - lastVisibleItemPosition) <= Fragment.List.Controller.PageSize && !Fragment.List.IsLoading && Fragment.List.Controller.PageCount > (Fragment.List.Controller.CurrentPageIndex - 1))
            {
                TaskHelper.RunInBackground(async () =>
                {
                    await Fragment.List.Controller.LoadNextPage();
                });
            }

            // State 0 is the idle state, and the displayed page is updated only then.
            if (newState == 0 && firstVisibleItemPosition >= 0)
            {
                var viewHolder = GetItem(firstVisibleItemPosition);

                // If the top row is an invite row, the next place row after it is used to work out
                // the page.
                if (viewHolder != null && !(viewHolder is SearchResultPlaceRow))
                {
                    var index = Items.IndexOf(viewHolder);

                    viewHolder = Items.Skip(index).OfType<SearchResultPlaceRow>().FirstOrDefault();
                }

                if (viewHolder is SearchResultPlaceRow placeRow)
                {
                    // Pages start at 1: with 20 per page, indexes 0 to 19 give page 1, index 25
                    // gives page 2.
                    var pageIndex = Fragment.List.Items.IndexOf(placeRow.DataItem) / Fragment.List.Controller.PageSize + 1;

                    Fragment.List.Controller.DisplayPageIndex = pageIndex;
                }
            }
        }
    }
}
