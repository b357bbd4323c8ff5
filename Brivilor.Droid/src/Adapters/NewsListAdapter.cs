/*
 * Merges the news and events of a PlaceDetailNewsFragment's view model into one RecyclerView list,
 * sorted newest first by publication date for news and begin date for events. The fragment's
 * ShowNews and ShowEvents flags choose which kinds are included. At most one row is selected,
 * through SelectRowIndex; SelectItem toggles it, Rebuild clears it, and binding passes each row
 * whether it is selected, along with the click callback and the fragment's media service.
 */
using Android.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using AndroidX.RecyclerView.Widget;
using Brivilor.Droid.Activities;
using Brivilor.Common.Models.Brivilor;

namespace Brivilor.Droid.Adapters
{
    public class NewsListAdapter : RecyclerView.Adapter
    {
        public PlaceDetailNewsFragment Fragment { get; }
        public int? SelectedRowIndex { get; set; } = null;
        public List<NewsItem> Items { get; private set; }
        public override int ItemCount => Items?.Count ?? 0;
        public Action<NewsItem> OnItemClick { get; }

        public NewsListAdapter(PlaceDetailNewsFragment fragment, Action<NewsItem> onItemClick)
        {
            Fragment = fragment;
            OnItemClick = onItemClick;
        }

        public void Rebuild()
        {
            List<NewsItem> items = new List<NewsItem>();
            if (Fragment.ShowNews && Fragment.ViewModel.NewsList != null)
            {
                items.AddRange(Fragment.ViewModel.NewsList.Select(p => new NewsItem { ReferenceDate = p.PublicationDate, Object = p }));
            }
            if (Fragment.ShowEvents)
            {
                items.AddRange(Fragment.ViewModel.EventsList.Select(p => new NewsItem { ReferenceDate = p.BeginDate, Object = p }));
            }
            // OrderByDescending is a stable sort, so news and events with the same date keep the
            // order they were added in, news first.
            var listItems = items.OrderByDescending(p => p.ReferenceDate).ToList();
            this.Items = listItems;
            // The old selection index points into the previous list, so it is cleared.
            this.SelectedRowIndex = null;
            NotifyDataSetChanged();
        }

        /// <summary>
        /// Choosing the selected row again clears the selection; any other position becomes the
        /// only selected row. Example: with row 2 selected, SelectItem(2) gives null and
        /// SelectItem(5) gives 5. The full refresh redraws the row that lost its highlight, and the
        /// result is true in both cases.
        /// </summary>
        public bool SelectItem(int position)
        {
            if (this.SelectedRowIndex == position)
            {
                this.SelectedRowIndex = null;
                this.NotifyDataSetChanged();
                return true;
            }
            this.SelectedRowIndex = position;
            this.NotifyDataSetChanged();
            return true;
        }

        public NewsItem GetItem(int position)
        {
            return this.Items[position];
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            return new NewsListItemViewHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.NewsListFragmentItemRow, parent, false));
        }
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            if (holder is NewsListItemViewHolder viewHolder)
            {
                viewHolder.BindView(
                    GetItem(position),
                    position,
                    this.SelectedRowIndex == position,
                    OnItemClick,
                    this.Fragment.EntitieViewModel.MediaService);
            }
        }
    }
}
