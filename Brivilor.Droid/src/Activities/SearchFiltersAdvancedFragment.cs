/*
 * Lists the advanced features in a RecyclerView grid and provides time pickers for the schedule
 * start and end. The grid's column count comes from one integer resource, shared by
 * FeaturesListAdapter and GridFlowLayoutManager. The view model loads in the background, and the
 * adapter is rebuilt afterwards on the main thread. Times are passed around as seconds since
 * midnight. The start and end popups keep start no later than end by moving the other bound when
 * they would cross. The root view starts invisible until the hosting activity reveals it.
 */
using Android.App;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Brivilor.Core.Helpers;
using Brivilor.Common.ViewModels.Components;
using Brivilor.Droid.Adapters;
using Brivilor.Droid.Core.Activities;
using Brivilor.Droid.Core.Extensions;
using Brivilor.Droid.Core.UI.Controls;

namespace Brivilor.Droid.Activities
{
    public class SearchFiltersAdvancedFragment : FragmentBase
    {
        private RecyclerView _listView;
        
        public SearchCriteriaFeaturesViewModel ViewModel { get; private set; }
        protected override int ResourceLayoutId => Resource.Layout.search_filters_activity_fragment_advanced;
        
        public SearchFiltersAdvancedFragment()
        {
            ViewModel = BrivilorDroidApp.Current.CreateViewModel<SearchCriteriaFeaturesViewModel>();
        }
        
        protected override void RetrieveViews(View rootView)
        {
            // The same per-row count goes to the adapter and to the layout manager so that both
            // agree on the grid width.
            var itemsPerRow = Resources.GetInteger(Resource.Integer.featurelist_number_items_per_row);
            var adapter = new FeaturesListAdapter(this, itemsPerRow);
            var layoutManager = new GridFlowLayoutManager(Context, itemsPerRow);
            
            layoutManager.SetSpanSizeLookup(new GridFlowLayoutSpanSizeLookup(adapter));
            
            _listView = rootView.FindViewById<RecyclerView>(Resource.Id.recyclerview_features);
            _listView.SetLayoutManager(layoutManager);
            // Tells RecyclerView that its own size does not change with the adapter's contents.
            _listView.HasFixedSize = true;
            _listView.SetAdapter(adapter);

            // The adapter is captured here and rebuilt on the main thread once Initialize
            // completes.
            TaskHelper.RunInBackground(async () =>
            {
                await ViewModel.Initialize();

                this.InvokeOnMainThread(() =>
                {
                    BrivilorDroidApp.Current.LogDebug("Rebuild");
                    adapter.Rebuild();
                    BrivilorDroidApp.Current.LogDebug("SetRelativeLayoutParametersHeight");
                });
            });

            rootView.Visibility = ViewStates.Invisible;
        }
        
        public void ShowPicker(int? value, Action<int> onChange, int? minValue = null, int? maxValue = null)
        {
            // A null value opens the picker at the current time.
            var date = DateTime.Now;
            
            if (value != null)
            {
                // The value is seconds since midnight. Example: 30600 gives today at 08:30.
                date = (DateTime.Today).AddSeconds(value.Value);
            }

            var picker = new TimePickerDialog(Context, Resource.Style.Spinner_Picker, (s, e) => {
                // Converts the chosen time back to seconds since midnight. Example: 14:45 gives
                // 14×3600 + 45×60 = 53100.
                var seconds = (int)TimeSpan.FromHours(e.HourOfDay).Add(TimeSpan.FromMinutes(e.Minute)).TotalSeconds;
                onChange?.Invoke(seconds);
            }, date.Hour, date.Minute, is24HourView: true);
            
            picker.SetTitle("Sélectionnez l'heure");
            picker.Show();
        }
        
        public void ShowScheduleStartTimePopup(Action<int> onChange = null)
        {
            // Opens at the stored start time. If the chosen start is later than the end, the end
            // moves up to the same time, so start 20:00 (72000) with end 18:00 sets the end to
            // 72000.
            ShowPicker(ViewModel.ScheduleStartTime, (value) => {

                ViewModel.ScheduleStartTime = value;
                if (ViewModel.ScheduleEndTime != null && ViewModel.ScheduleEndTime < value)
                {
                    ViewModel.ScheduleEndTime = value;
                }
            
                // Runs after the view model has been updated, so the callback sees the adjusted
                // values.
                onChange?.Invoke(value);
            }, maxValue: ViewModel.ScheduleEndTime);
        }
        
        public void ShowScheduleEndTimePopup(Action<int> onChange = null)
        {
            // Opens at the end time, or at the start time if no end is set. An end chosen before
            // the start pulls the start down to it.
            ShowPicker(ViewModel.ScheduleEndTime ?? ViewModel.ScheduleStartTime, (value) => {

                ViewModel.ScheduleEndTime = value;
                if (ViewModel.ScheduleStartTime != null && ViewModel.ScheduleStartTime > value)
                {
                    ViewModel.ScheduleStartTime = value;
                }
                
                onChange?.Invoke(value);
            }, minValue: ViewModel.ScheduleStartTime);
        }
    }
}
