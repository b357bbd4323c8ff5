/*
 * Defines the row models of the schedule list and the view holder that draws them. A base row
 * carries only its ItemType, and two subclasses set Category or Schedule in their constructors;
 * the adapter uses a plain base row for Empty. BindView first resets padding, tag, click listener
 * and background, because a recycled view keeps whatever an earlier row set. It then dispatches on
 * ItemType to one preparer per kind. Category rows draw a round icon, schedule rows show a profile
 * label or a styled detail text, and empty rows show a localized message.
 */
using System;
using System.Linq;
using Android.Text;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Brivilor.Common.Models;
using Brivilor.Common.Models.Brivilor;
using Brivilor.Core.Comparers;
using Brivilor.Core.Services;
using Brivilor.Droid.Core.Adapters;
using Brivilor.Droid.Core.IconFonts;
using Brivilor.Droid.Core.Theme;
using Brivilor.Droid.Core.UI.Controls;
using Brivilor.Droid.Core.UI.Extensions;

namespace Brivilor.Droid.Adapters
{
    public class ScheduleListItem
    {
        public ScheduleListItemType ItemType { get; set; }
    }

    public class ScheduleCategoryListItem : ScheduleListItem
    {
        public Categorie Category { get; set; }
        public ScheduleCategoryListItem() => ItemType = ScheduleListItemType.Category;
    }

    public class ScheduleGroupListItem : ScheduleListItem
    {
        public SchedulesGroup ScheduleGroup { get; set; }
        public Categorie Category { get; set; }
        public ScheduleGroupListItem() => ItemType = ScheduleListItemType.Schedule;
    }

    public class ScheduleListItemViewHolder : RecyclerView.ViewHolder
    {
        public ITranslationService TranslationService { get; }
        private bool _isBound;
        /// <summary>
        /// The translation service comes from the adapter and is used only for the Empty row text.
        /// </summary>
        public ScheduleListItemViewHolder(View itemView, ITranslationService translationService) : base(itemView)
        {
            TranslationService = translationService;
        }

        public void BindView(ScheduleListItem item, int position, bool isSelected, Action<ScheduleListItem> onItemClick)
        {
            var view = ItemView;
            var isNew = !_isBound;

            var padding = view.Context.Resources.GetDimensionPixelSize(Resource.Dimension.padding_small);
            view.SetPadding(padding, view.PaddingTop, padding, view.PaddingBottom);

            // The tag stores the numeric item type of the row currently shown.
            view.Tag = (int)item.ItemType;
            // A new listener is set on every bind so that it captures the current item; a recycled
            // view then reports the row it now shows.
            view.SetOnClickListener(new ClickListener(() =>
            {
                onItemClick?.Invoke(item);
            }));
            // Clears any earlier background; each preparer sets its own, and a type outside the
            // three cases keeps none.
            view.SetBackgroundResource(0);

            switch (item.ItemType)
            {
                case ScheduleListItemType.Category:
                    PrepareCategoryView(item as ScheduleCategoryListItem, view, position, isNew, isSelected);
                    break;
                case ScheduleListItemType.Schedule:
                    PrepareScheduleView(item as ScheduleGroupListItem, view, position, isNew, isSelected);
                    break;
                case ScheduleListItemType.Empty:
                    PrepareEmptyView(item, view, position, isNew, isSelected);
                    break;
            }
            _isBound = true;
        }

        private void PrepareCategoryView(ScheduleCategoryListItem item, View view, int position, bool isNew, bool isSelected)
        {
            view.FindViewById<FontTextView>(Resource.Id.text).Text = item.Category?.Name ?? string.Empty;
            ImageView imageView = view.FindViewById<ImageView>(Resource.Id.image);
            // The icon glyph comes from the category's Pins font class, and its colour from
            // AppTheme by category Class, with app_red passed as the second argument.
            var iconInfo = new IconInfo { FontIconClass = item.Category.Pins.FontIconClass };

            var catColor = AppTheme.GetCatIconColor(item.Category.Class, Resource.Color.app_red);
            var outlineWidth = 2;
            int? outlineColor = Resource.Color.brivilorPrimary;
            var imageSize = 32;
            imageView.SetImageBitmap(iconInfo.CreateRoundImage(view.Context, catColor, outlineWidth, outlineColor, imageSize));
            view.SetBackgroundResource(Resource.Color.brivilorPrimary);
            // The top padding is triple the bottom padding except in the first row. For example, a
            // bottom padding of 8 gives a top of 24, but only 8 at position 0.
            view.SetPadding(view.PaddingLeft, view.PaddingBottom * (position != 0 ? 3 : 1), view.PaddingRight, view.PaddingBottom);
        }

        private void PrepareScheduleView(ScheduleGroupListItem item, View view, int position, bool isNew, bool isSelected)
        {
            // A null SchedulesRRULE makes this true, because null != false. It is false only when
            // the collection exists and has no non-empty rule, including when it has no items at
            // all.
            var hasProfil = item.ScheduleGroup.SchedulesRRULE?.Any(x => !x.IsEmpty()) != false;
            var isEmpty = !hasProfil;
            var labelView = view.FindViewById<FontTextView>(Resource.Id.text);
            var arrowView = view.FindViewById<FontTextView>(Resource.Id.schedule_arrow);
            var detailView = view.FindViewById<FontTextView>(Resource.Id.schedule_detail);
            var typeView = view.FindViewById<FontTextView>(Resource.Id.schedule_type);
            if (hasProfil)
            {
                labelView.Text = item.ScheduleGroup.Profil?.Name ?? string.Empty;
                arrowView.DisplayIcon(isEmpty ? "fas-chevron-down" : "fas-chevron-right");
                // An Online profile gets the video icon; otherwise, including with no profile, it
                // gets the map marker.
                typeView.DisplayIcon(item.ScheduleGroup.Profil?.Online == true ? "mdi-video" : "mdi-map-marker-radius");
            }
            // Cleared on every bind so that a recycled row does not keep earlier detail text.
            detailView.Text = string.Empty;

            // Builds one spannable text. Section headings use the default font at the view's text
            // size and current colour, and the body lines are plain.
            if (isEmpty)
            {
                var builder = new IconStringBuilder(detailView);
                var font = UIExtensions.GetDefaultFont(true, null);
                var textColor = new Android.Graphics.Color(detailView.CurrentTextColor);

                if (item.ScheduleGroup.Address?.Any() == true)
                {
                    builder.AppendText("Lieu du cours", font, detailView.TextSize, textColor);
                    builder.AppendText(System.Environment.NewLine);
                    foreach (var address in item.ScheduleGroup.Address)
                    {
                        builder.AppendText(address.FormatAddress());
                        builder.AppendText(System.Environment.NewLine);
                    }
                    builder.AppendText(System.Environment.NewLine);
                }

                // Dates are listed in ascending DateStart order, one ToString line per entry.
                var schedules = item.ScheduleGroup.SchedulesDetail?.OrderBy(p => p.DateStart).ToArray();
                if (schedules?.Any() == true)
                {
                    builder.AppendText("Dates et horaires", font, detailView.TextSize, textColor);
                    builder.AppendText(System.Environment.NewLine);
                    foreach (var schedule in schedules)
                    {
                        var line = schedule.ToString();
                        builder.AppendText(line);
                        builder.AppendText(System.Environment.NewLine);
                    }
                    builder.AppendText(System.Environment.NewLine);
                }

                if (item.ScheduleGroup.FeaturesGroups?.Any() == true)
                {
                    // Within this block hasProfil is false, so the heading is "Informations" and
                    // is followed by an extra blank line.
                    builder.AppendText(hasProfil ? "Informations complémentaires" : "Informations", font, detailView.TextSize, textColor);
                    builder.AppendText(System.Environment.NewLine);
                    if (!hasProfil)
                        builder.AppendText(System.Environment.NewLine);
                    // Features are grouped by IdFeatureType, and the groups are ordered by their
                    // first feature's type Value using AlphanumComparatorFast. Each group then
                    // prints as "type: value, value", with values ordered the same way.
                    var groups = item.ScheduleGroup.FeaturesGroups.Select(p => p.Feature).GroupBy(p => p.IdFeatureType).OrderBy(p => p.First().FeaturesType.Value, new AlphanumComparatorFast()).ToArray();
                    foreach (var group in groups)
                    {
                        var type = group.First().FeaturesType;
                        builder.AppendText($"{type.DisplayText}: {string.Join(", ", group.OrderBy(p => p.Value, new AlphanumComparatorFast()).Select(p => p.DisplayText).ToArray())}");
                        // Groups are separated by line breaks, and no break follows the last
                        // group.
                        if (group != groups.Last())
                        {
                            builder.AppendText(System.Environment.NewLine);
                        }
                    }
                }

                detailView.SetText(builder, TextView.BufferType.Spannable);
            }
            // The label container shows only when there is a profile, and the arrow container only
            // when there is none.
            view.FindViewById(Resource.Id.label_container).Visibility = !hasProfil ? ViewStates.Gone : ViewStates.Visible;
            view.FindViewById(Resource.Id.schedule_arrow_container).Visibility = !isEmpty ? ViewStates.Gone : ViewStates.Visible; ;

            // The default background is the centre list item drawable; a row without a profile
            // uses the primary colour resource instead.
            var drawableId = Resource.Drawable.list_item_center_background;
            if (hasProfil && isEmpty) { drawableId = Resource.Drawable.list_item_two_lines_background; }
            else if (!hasProfil) { drawableId = Resource.Color.brivilorPrimary; }

            view.SetBackgroundResource(drawableId);
        }

        private void PrepareEmptyView(ScheduleListItem item, View view, int position, bool isNew, bool isSelected)
        {
            // Text comes from the translation key for a group with no schedule.
            view.FindViewById<FontTextView>(Resource.Id.text).Text = TranslationService.Localize("PlaceDetail.ScheduleGroup.NoSchedule");
            view.SetBackgroundResource(Resource.Color.brivilorPrimary);
        }
    }
}
