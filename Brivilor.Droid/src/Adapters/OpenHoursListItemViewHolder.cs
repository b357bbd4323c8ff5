/*
 * Binds one weekday row of the opening-hours list. A day with hours shows up to two time ranges
 * and a comment; a day without hours shows a closed notice instead. The selected row uses the red
 * colour and bold text. The layout has two fixed hour slots and one comment view. The loop
 * therefore fills at most two ranges, and the comment from the last range that has one is the text
 * left showing.
 */
using Android.Graphics;
using Android.Text;
using Android.Views;
using Android.Widget;
using Brivilor.Droid.Core.Adapters;
using Brivilor.Droid.Core.IconFonts;
using Brivilor.Droid.Core.UI.Controls;
using Brivilor.Common.Models.Brivilor;  
using AndroidX.RecyclerView.Widget;

namespace Brivilor.Droid.Adapters
{
    public class OpenHoursListItemViewHolder : RecyclerView.ViewHolder
    {
        private bool _isBound;

        public OpenHoursListItemViewHolder(View itemView) : base(itemView) { }

        public void BindView(OpenHourDayContainer item, int position, bool isSelected)
        {
            View view = ItemView;
            bool isNew = !_isBound;

            // The selected row gets the red colour. Bold versus normal weight is chosen by
            // comparing against that red colour, so it tracks selection.
            int daysColor = (isSelected) ? Resource.Color.font05_clear_red_color : Resource.Color.font05_tertiary_color;
            // Day 0 is Sunday and 1 to 6 are Monday to Saturday, matching the adapter's coding.
            // Any other value leaves the day label as it was.
            switch (item.Day)
            {
                // Each case sets the label text, its colour from daysColor and its weight; only
                // the French day name differs between cases.
                case 0:
                    view.FindViewById<FontTextView>(Resource.Id.openhouritem_day).Text = "Le dimanche";
                    view.FindViewById<FontTextView>(Resource.Id.openhouritem_day).SetTextColor(view.Context.GetColor(daysColor));
                    view.FindViewById<FontTextView>(Resource.Id.openhouritem_day).SetTypeface(null, (daysColor == Resource.Color.font05_clear_red_color ? TypefaceStyle.Bold : TypefaceStyle.Normal));
                    break;
                case 1:
                    view.FindViewById<FontTextView>(Resource.Id.openhouritem_day).Text = "Le lundi";
                    view.FindViewById<FontTextView>(Resource.Id.openhouritem_day).SetTextColor(view.Context.GetColor(daysColor));
                    view.FindViewById<FontTextView>(Resource.Id.openhouritem_day).SetTypeface(null, (daysColor == Resource.Color.font05_clear_red_color ? TypefaceStyle.Bold : TypefaceStyle.Normal));
                    break;
                case 2:
                    view.FindViewById<FontTextView>(Resource.Id.openhouritem_day).Text = "Le mardi";
                    view.FindViewById<FontTextView>(Resource.Id.openhouritem_day).SetTextColor(view.Context.GetColor(daysColor));
                    view.FindViewById<FontTextView>(Resource.Id.openhouritem_day).SetTypeface(null, (daysColor == Resource.Color.font05_clear_red_color ? TypefaceStyle.Bold : TypefaceStyle.Normal));
                    break;
                case 3:
                    view.FindViewById<FontTextView>(Resource.Id.openhouritem_day).Text = "Le mercredi";
                    view.FindViewById<FontTextView>(Resource.Id.openhouritem_day).SetTextColor(view.Context.GetColor(daysColor));
                    view.FindViewById<FontTextView>(Resource.Id.openhouritem_day).SetTypeface(null, (daysColor == Resource.Color.font05_clear_red_color ? TypefaceStyle.Bold : TypefaceStyle.Normal));
                    break;
                case 4:
                    view.FindViewById<FontTextView>(Resource.Id.openhouritem_day).Text = "Le jeudi";
                    view.FindViewById<FontTextView>(Resource.Id.openhouritem_day).SetTextColor(view.Context.GetColor(daysColor));
                    view.FindViewById<FontTextView>(Resource.Id.openhouritem_day).SetTypeface(null, (daysColor == Resource.Color.font05_clear_red_color ? TypefaceStyle.Bold : TypefaceStyle.Normal));
                    break;
                case 5:
                    view.FindViewById<FontTextView>(Resource.Id.openhouritem_day).Text = "Le vendredi";
                    view.FindViewById<FontTextView>(Resource.Id.openhouritem_day).SetTextColor(view.Context.GetColor(daysColor));
                    view.FindViewById<FontTextView>(Resource.Id.openhouritem_day).SetTypeface(null, (daysColor == Resource.Color.font05_clear_red_color ? TypefaceStyle.Bold : TypefaceStyle.Normal));
                    break;
                case 6:
                    view.FindViewById<FontTextView>(Resource.Id.openhouritem_day).Text = "Le samedi";
                    view.FindViewById<FontTextView>(Resource.Id.openhouritem_day).SetTextColor(view.Context.GetColor(daysColor));
                    view.FindViewById<FontTextView>(Resource.Id.openhouritem_day).SetTypeface(null, (daysColor == Resource.Color.font05_clear_red_color ? TypefaceStyle.Bold : TypefaceStyle.Normal));
                    break;
            }

            // Days with at least one range hide the closed notice. Null or empty OpenHours take
            // the closed branch.
            if (item.OpenHours?.Length > 0)
            {
                view.FindViewById(Resource.Id.openhouritem_notice).Visibility = ViewStates.Gone;

                // With one range, the split view is hidden and the day label spans two grid rows
                // from an undefined start row.
                if (item.OpenHours.Length == 1)
                {
                    view.FindViewById(Resource.Id.openhouritem_split).Visibility = ViewStates.Gone;
                    ((GridLayout.LayoutParams)view.FindViewById<FontTextView>(Resource.Id.openhouritem_day).LayoutParameters).RowSpec = GridLayout.InvokeSpec(GridLayout.Undefined, 2);
                }

                for (var ohIdx = 0; ohIdx < item.OpenHours.Length; ohIdx++)
                {
                    OpenHours openHoursDay = item.OpenHours[ohIdx];

                    // Zero minutes are dropped: 08:00 to 12:30 gives 08h - 12h:30, and 14:00 to
                    // 18:00 gives 14h - 18h.
                    string startTime = "{0:HH}h:{0:mm}";
                    if (openHoursDay.BeginDate.Minute == 0)
                    {
                        startTime = "{0:HH}h";
                    }

                    string endTimeFormat = "{1:HH}h:{1:mm}";
                    if (openHoursDay.EndDate.Minute == 0)
                    {
                        endTimeFormat = "{1:HH}h";
                    }

                    string hoursDisplay = $"{startTime} - {endTimeFormat}";
                    string hoursCommentDisplay = string.Format(hoursDisplay, openHoursDay.BeginDate, openHoursDay.EndDate);

                    // Computed the same way as daysColor. The slots take their text colour from
                    // daysColor and their weight from this value.
                    int hoursColor = (isSelected) ? Resource.Color.font05_clear_red_color : Resource.Color.font05_tertiary_color;
                    // Only the first two ranges reach a slot. A third or later range still goes
                    // through the comment step below.
                    if (ohIdx == 0)
                    {
                        view.FindViewById<FontTextView>(Resource.Id.openhouritem_hours1).Text = hoursCommentDisplay;
                        view.FindViewById<FontTextView>(Resource.Id.openhouritem_hours1).SetTextColor(view.Context.GetColor(daysColor));
                        view.FindViewById<FontTextView>(Resource.Id.openhouritem_hours1).SetTypeface(null, (hoursColor == Resource.Color.font05_clear_red_color ? TypefaceStyle.Bold : TypefaceStyle.Normal));
                    }
                    else if (ohIdx == 1)
                    {
                        view.FindViewById<FontTextView>(Resource.Id.openhouritem_hours2).Text = hoursCommentDisplay;
                        view.FindViewById<FontTextView>(Resource.Id.openhouritem_hours2).SetTextColor(view.Context.GetColor(daysColor));
                        view.FindViewById<FontTextView>(Resource.Id.openhouritem_hours2).SetTypeface(null, (hoursColor == Resource.Color.font05_clear_red_color ? TypefaceStyle.Bold : TypefaceStyle.Normal));
                    }

                    // A comment shows only on the selected row. Elsewhere the view is made
                    // Invisible, which keeps its space in the layout. A range without a comment
                    // leaves the view as an earlier range or an earlier bind set it.
                    if (!string.IsNullOrEmpty(openHoursDay.Comment))
                    {
                        if (daysColor == Resource.Color.font05_clear_red_color)
                        {
                            view.FindViewById<FontTextView>(Resource.Id.openhouritem_comment).Visibility = ViewStates.Visible;
                            view.FindViewById<FontTextView>(Resource.Id.openhouritem_comment).Text = openHoursDay.Comment;
                        }
                        else
                        {
                            view.FindViewById<FontTextView>(Resource.Id.openhouritem_comment).Visibility = ViewStates.Invisible;
                        }
                    }
                }
            }
            else
            {
                // Closed day: comment hidden, notice shown. The notice text is replaced only when
                // the day container has a comment; otherwise it keeps what the layout or an
                // earlier bind gave it.
                view.FindViewById<FontTextView>(Resource.Id.openhouritem_comment).Visibility = ViewStates.Invisible;
                view.FindViewById(Resource.Id.openhouritem_notice).Visibility = ViewStates.Visible;
                if (!string.IsNullOrEmpty(item.Comment))
                {
                    // The text is an icon marker, a closed-period line, a line break and then the
                    // comment. The iconfont class is applied to the result through
                    // AddSpanWithClasses.
                    var span = Html.FromHtml("{mdi-information}Fermé dans cette période<br/>" + item.Comment);
                    ((SpannableStringBuilder)span).AddSpanWithClasses(view.Context, new[] { "iconfont" });
                    view.FindViewById<FontTextView>(Resource.Id.openhouritem_notice).SetText(span, TextView.BufferType.Spannable);
                }
            }

            _isBound = true;
        }
    }
}
