/*
 * Shows a week of opening hours as seven rows, one per day, Monday first and Sunday last. Rebuild
 * groups the given hours by their Day value and redraws. Each bind passes the day's container and
 * whether its row is the selected one.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Android.Text;
using Android.Views;
using Brivilor.Droid.Core.Adapters;
using AndroidX.RecyclerView.Widget;
using Brivilor.Common.Models.Brivilor;

namespace Brivilor.Droid.Adapters
{
    public class OpenHoursListAdapter : RecyclerView.Adapter
    {
        public int? SelectedRowIndex { get; set; }

        public List<OpenHourDayContainer> Items { get; private set; }

        public override int ItemCount => Items?.Count ?? 0;

        public OpenHoursListAdapter() { }

        public void Rebuild(IEnumerable<OpenHours> openHours)
        {
            // Range 1..7 maps 7 to 0, so the rows run 1 to 6 and then 0, with Sunday coded as 0. A
            // null input leaves every day's OpenHours null, which the holder handles like a day
            // with no hours.
            var items = Enumerable.Range(1, 7)
                                  .Select(p => { int day = p < 7 ? p : 0; return new OpenHourDayContainer() { Day = day, OpenHours = openHours?.Where(c => c.Day == day).ToArray() }; })
                                  .ToList();

            Items = items;
            NotifyDataSetChanged();
        }

        public OpenHourDayContainer GetItem(int position)
        {
            return Items[position];
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.single_openhour, parent, false);
            return new OpenHoursListItemViewHolder(view);
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            if (holder is OpenHoursListItemViewHolder viewHolder)
            {
                viewHolder.BindView(GetItem(position), position, SelectedRowIndex == position);
            }
        }
    }
}
