/*
 * Holds one weekday's opening hours and binds them into a list row. The day number picks a
 * localized day name, and the day's time ranges become a multi-line label, or "Fermé" when there
 * are none.
 */
using System;
using System.Globalization;
using System.Linq;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Brivilor.Common.Models;
using Brivilor.Common.Models.Brivilor;
using Brivilor.Core.Extensions;
using Brivilor.Droid.Core.UI.Controls;

namespace Brivilor.Droid.Adapters
{
    public class OpenHourDayContainer
    {
        public int Day { get; set; }
        public OpenHours[] OpenHours { get; internal set; }
    }

    public class OpenHoursListItemViewHolder : RecyclerView.ViewHolder
    {
        private bool _isBound;
        public OpenHoursListItemViewHolder(View itemView) : base(itemView)
        {
        }
        public void BindView(OpenHourDayContainer item, int position, bool isSelected)
        {
            var view = ItemView;
            var isNew = !_isBound;

            // Only the horizontal padding is reset, to padding_small; the top and bottom padding
            // from the layout are kept.
            var padding = view.Context.Resources.GetDimensionPixelSize(Resource.Dimension.padding_small);
            view.SetPadding(padding, view.PaddingTop, padding, view.PaddingBottom);
            // Day indexes the current UI culture's DayNames array, where 0 is Sunday, so it must
            // be 0 to 6; 7 would throw.
            view.FindViewById<FontTextView>(Resource.Id.open_hours_day_item_day_label).Text = CultureInfo.CurrentUICulture.DateTimeFormat.DayNames[item.Day].Capitalize();
            var hoursLabel = view.FindViewById<FontTextView>(Resource.Id.open_hours_day_item_hours_label);
            // Ranges are sorted by Open_Minutes_1 and each is written with its own separators, one
            // range per line. A null or empty OpenHours gives null here.
            var hoursText =
                item.OpenHours?.Any() == true ?
                string.Join(Environment.NewLine, item.OpenHours.OrderBy(p => p.Open_Minutes_1).Select(p => p.ToString(" {mdi-arrow-right} ", " | ")).ToArray()) :
                null;
            if (string.IsNullOrEmpty(hoursText))
                hoursText = "Fermé";
            hoursLabel.Text = hoursText;
            _isBound = true;
        }
    }
}
