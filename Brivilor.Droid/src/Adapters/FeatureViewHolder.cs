/*
 * Binds one row of a feature-selection list and turns taps into changes on the fragment's view
 * model. BindView dispatches on the row kind to a per-kind binder, which reads selection state
 * from Adapter.Fragment.ViewModel to draw check icons, an enabled or disabled clear button, or
 * start and end times. Click handlers are attached only on a holder's first bind, so a recycled
 * holder finds its current row through the position stored in a view's Tag rather than through a
 * captured item. After any change the whole adapter is notified, so every row redraws from the new
 * state.
 */
using Android.OS;
using Android.Views;
using AndroidX.Core.Content;
using AndroidX.RecyclerView.Widget;
using Brivilor.Core.Extensions;
using Brivilor.Droid.Core.IconFonts;
using System.Linq;

namespace Brivilor.Droid.Adapters
{
  public class FeatureViewHolder
        : RecyclerView.ViewHolder
    {
        public FeaturesListAdapter Adapter { get; }
        /// <summary>
        /// Set after the first BindView and never reset; it keeps rebinding a recycled holder from
        /// stacking a second Click handler on the same views.
        /// </summary>
        private bool _isBound;

        public FeatureViewHolder(
            FeaturesListAdapter adapter,
            View itemView)
            : base(itemView)
        {
            this.Adapter = adapter;
        }

        public FeatureViewHolder(
            System.IntPtr javaReference,
            Android.Runtime.JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public void BindView(FeatureListItem item, int position)
        {
            View itemView = base.ItemView;
            var isNew = !this._isBound;

            itemView.Tag = (int)item.ItemType;
            // A row kind with no case leaves the view as last bound, yet still marks the holder as
            // bound below.
            switch (item.ItemType)
            {
                case FeatureListItemType.Header:
                    this.BindHeaderView(item as FeatureListHeader, itemView, isNew, position);
                    break;
                case FeatureListItemType.Default:
                    this.BindDefaultView(item, itemView, isNew, position);
                    break;
                case FeatureListItemType.Days:
                    this.BindDaysView(item, itemView, isNew, position);
                    break;
                case FeatureListItemType.Hours:
                    this.BindHoursView(item, itemView, isNew, position);
                    break;
            }

            this._isBound = true;
        }

        private void BindHeaderView(
            FeatureListHeader item,
            View view,
            bool isNew,
            int position)
        {
            // The clear button is enabled only when something under this header is selected: for
            // feature children, any selected id among its features; for days, a chosen day; for
            // hours, a start or an end time. Any other child kind leaves it false.
            var hasSelectedItems = false;
            switch (item.ChildItemType)
            {
                case FeatureListItemType.Default:
                    var featuresIds = item.Features.Select(p => p.Id).ToList();
                    hasSelectedItems = Adapter.Fragment.ViewModel.SelectedItemIds.Any(p => featuresIds.Contains(p));
                    break;

                case FeatureListItemType.Days:
                    hasSelectedItems = Adapter.Fragment.ViewModel.ScheduleDay.HasValue;
                    break;

                case FeatureListItemType.Hours:
                    hasSelectedItems = Adapter.Fragment.ViewModel.ScheduleStartTime.HasValue ||
                        Adapter.Fragment.ViewModel.ScheduleEndTime.HasValue;
                    break;
            }

            // Bind Title
            var titleView = view.FindViewById<Brivilor.Droid.Core.UI.Controls.FontTextView>(Resource.Id.featureTitle);
            titleView.Text = item.Title;

            // Bind ClearBtn
            var clearBtn = view.FindViewById<Brivilor.Droid.Core.UI.Controls.FontButton>(Resource.Id.clearSelectionBtn);
            clearBtn.Enabled = hasSelectedItems;
            // The position is kept on the button so that the one handler attached on first bind
            // acts on the header now shown, not on the header bound when the handler was created.
            clearBtn.Tag = position;
            if (isNew)
            {
                clearBtn.Click += (s, e) =>
                {
                    var btn = s as Brivilor.Droid.Core.UI.Controls.FontButton;
                    // Looks up the header at the stored position and clears only its children's
                    // kind of selection; for Hours, both the start and end times become null.
                    var headerItem = this.Adapter.GetItem((int)btn.Tag) as FeatureListHeader;
                    switch (headerItem.ChildItemType)
                    {
                        case FeatureListItemType.Default:
                            this.Adapter.Fragment.ViewModel.ClearSelection(headerItem.FeatureType);
                            break;

                        case FeatureListItemType.Days:
                            this.Adapter.Fragment.ViewModel.ScheduleDay = null;
                            break;

                        case FeatureListItemType.Hours:
                            this.Adapter.Fragment.ViewModel.ScheduleStartTime = null;
                            this.Adapter.Fragment.ViewModel.ScheduleEndTime = null;
                            break;
                    }
                    this.Adapter.NotifyDataSetChanged();
                };
            }
        }

        private void BindDefaultView(
            FeatureListItem item,
            View view,
            bool isNew,
            int position)
        {
            var titleView = view.FindViewById<Brivilor.Droid.Core.UI.Controls.FontTextView>(Resource.Id.featureTitle);
            var featureItem = item as FeatureListFeatureItem;
            if (featureItem != null)
            {
                var isSelected = this.Adapter.Fragment.ViewModel.SelectedItemIds.Contains(featureItem.Feature.Id);
                // The icon name combines selection and mode: a selected multiselect row gives
                // "far-check-square", an unselected single-select row "far-circle". Selected rows
                // also take the button color, while null leaves the default icon color.
                var icon = string.Format(
                    "far-{0}{1}",
                    isSelected ? "check-" : string.Empty,
                    featureItem.AllowMultiselection ? "square" : "circle");

                titleView.DisplayIcon(
                    icon,
                    featureItem.Feature.DisplayText,
                    iconColor: isSelected ? new Android.Graphics.Color(ContextCompat.GetColor(Adapter.Fragment.Context, Resource.Color.buttonColor)) : null);

                // As with the clear button, the position on the Tag lets the shared OnItemSelected
                // handler report the row that is bound now.
                titleView.Tag = position;
                if (isNew)
                {
                    titleView.Clickable = true;
                    titleView.Click += this.OnItemSelected;
                }
            }
        }

        private void BindDaysView(
            FeatureListItem item,
            View view,
            bool isNew,
            int position)
        {
            var titleView = view.FindViewById<Brivilor.Droid.Core.UI.Controls.FontTextView>(Resource.Id.featureTitle);
            var featureItem = item as FeatureListDayItem;
            if (featureItem != null)
            {
                // A day row counts as selected when the view model's chosen day equals its Day;
                // with no day chosen the comparison is false.
                var isSelected = this.Adapter.Fragment.ViewModel.ScheduleDay == featureItem.Day;
                var icon = string.Format(
                    "far-{0}{1}",
                    isSelected ? "check-" : string.Empty,
                    featureItem.AllowMultiselection ? "square" : "circle");

                // Day indexes the current UI culture's DayNames, which start with Sunday; any Day
                // of 7 or more falls back to index 0, so 7 shows Sunday's name.
                titleView.DisplayIcon(
                    icon,
                    System.Globalization.CultureInfo.CurrentUICulture.DateTimeFormat.DayNames[featureItem.Day < 7 ? featureItem.Day : 0].Capitalize(),
                    iconColor: isSelected ?
                        new Android.Graphics.Color(ContextCompat.GetColor(Adapter.Fragment.Context, Resource.Color.buttonColor)) :
                        null);

                titleView.Tag = position;
                if (isNew)
                {
                    titleView.Clickable = true;
                    titleView.Click += this.OnItemSelected;
                }
            }
        }

        private void BindHoursView(
            FeatureListItem item,
            View view,
            bool isNew,
            int position)
        {
            // Each time is a number of seconds added to today's UTC midnight only so it can be
            // formatted, e.g. 34200 shows "09:30"; values of 86400 or more roll into the next day,
            // so 90000 shows "01:00". An unset time shows "--:--".
            var startTime = "--:--";
            if (Adapter.Fragment.ViewModel.ScheduleStartTime.HasValue)
            {
                System.DateTime dt = System.DateTime.UtcNow.Date
                    .AddSeconds(Adapter.Fragment.ViewModel.ScheduleStartTime.Value);
                startTime = $"{dt:HH}:{dt:mm}";
            }

            var endTime = "--:--";
            if (Adapter.Fragment.ViewModel.ScheduleEndTime.HasValue)
            {
                System.DateTime dt = System.DateTime.UtcNow.Date
                    .AddSeconds(Adapter.Fragment.ViewModel.ScheduleEndTime.Value);
                endTime = $"{dt:HH}:{dt:mm}";
            }

            var startTimeView = view.FindViewById<Brivilor.Droid.Core.UI.Controls.FontEditText>(Resource.Id.startHour);
            startTimeView.Text = startTime;
            if (isNew)
            {
                startTimeView.Click += this.ShowScheduleStartTimePopup;
            }

            var endTimeView = view.FindViewById<Brivilor.Droid.Core.UI.Controls.FontEditText>(Resource.Id.endHour);
            endTimeView.Text = endTime;
            if (isNew)
            {
                endTimeView.Click += this.ShowScheduleEndTimePopup;
            }
        }

        /// <summary>
        /// The popup returns the chosen value through the callback; the value is ignored here and
        /// all rows are refreshed so the time fields re-read the view model.
        /// </summary>
        void ShowScheduleStartTimePopup(object sender, System.EventArgs e)
        {
            this.Adapter.Fragment.ShowScheduleStartTimePopup((val) =>
                {
                    this.Adapter.NotifyDataSetChanged();
                });
        }

        void ShowScheduleEndTimePopup(object sender, System.EventArgs e)
        {
            this.Adapter.Fragment.ShowScheduleEndTimePopup((val) =>
                {
                    this.Adapter.NotifyDataSetChanged();
                });
        }

        /// <summary>
        /// The position saved on the tapped view's Tag by the days or feature binder is passed to
        /// Adapter.ItemSelected.
        /// </summary>
        void OnItemSelected(object sender, System.EventArgs e)
        {
            var view = sender as View;
            var position = (int)view.Tag;
            this.OnItemSelected(position);
        }

        void OnItemSelected(int position)
        {
            this.Adapter.ItemSelected(position);
        }
    }
}
