/*
 * Edits the search radius with a SeekBar shown as "N km", plus an all-country switch. The switch
 * is enabled only when the selected category allows country-wide search. The view model is
 * initialized synchronously before the controls are bound. The fragment subscribes to the
 * activities fragment's selection event, so the switch follows the category as the user picks one.
 * It falls back to the activity's stored category when the fragment has no selection, and the root
 * view starts invisible like its sibling sections.
 */
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using Brivilor.Core.Helpers;
using AndroidX.Fragment.App;
using Android.App;
using Brivilor.Common.ViewModels.Components;
using Brivilor.Common.Models;
using Brivilor.Common.Models.Brivilor;
using Brivilor.Droid.Core.Activities;
using Brivilor.Droid.Core.UI.Controls;

namespace Brivilor.Droid.Activities
{
    public class SearchFiltersDistanceFragment : FragmentBase
    {
        private SeekBar _distanceSlider;
        private FontTextView _lblAllCountryInfo;
        private SwitchCompat _rdAllCountry;
        private FontTextView _lblSelection;
        
        public SearchCriteriaDistanceViewModel ViewModel { get; private set; }
        protected override int ResourceLayoutId => Resource.Layout.search_filters_activity_fragment_distance;
        
        public SearchFiltersDistanceFragment()
        {
            ViewModel = BrivilorDroidApp.Current.CreateViewModel<SearchCriteriaDistanceViewModel>();
        }
        
        protected override void RetrieveViews(View rootView)
        {
            // Waits for Initialize so that Distance and AllCountry are loaded before they are
            // pushed into the controls below.
            TaskHelper.RunSync(async () =>
            {
                await ViewModel.Initialize();
            });

            _distanceSlider = rootView.FindViewById<SeekBar>(Resource.Id.seekbar_distance);
            // Subscribed before Progress is set, so the initial assignment can already pass
            // through OnDistanceChanged and its minimum of 1.
            _distanceSlider.ProgressChanged += OnDistanceChanged;
            _distanceSlider.Progress = ViewModel.Distance;

            _rdAllCountry = rootView.FindViewById<SwitchCompat>(Resource.Id.switch_allcountry);
            _rdAllCountry.CheckedChange += OnAllCountryToggled;
            // The switch starts disabled; UpdateAllowAll below enables it only when the category
            // allows it.
            _rdAllCountry.Checked = ViewModel.AllCountry;
            _rdAllCountry.Enabled = false;
            
            _lblAllCountryInfo = rootView.FindViewById<FontTextView>(Resource.Id.align_switch_info);
            _lblAllCountryInfo.Visibility = ViewStates.Gone;
            
            _lblSelection = rootView.FindViewById<FontTextView>(Resource.Id.btn_distance_selection);
            
            UpdateDistance();
            UpdateAllowAll();

            // Listens to the activities section so the switch state follows the category being
            // chosen there.
            var activities = Activity.Fragments.OfType<SearchFiltersActivitiesFragment>().FirstOrDefault();
            activities.ViewModel.SelectedItemChanged += OnCategoryChanged;
            
            rootView.Visibility = ViewStates.Invisible;
        }
        
        public void UpdateAllowAll()
        {
            var activity = Activity as SearchFiltersActivity;
            var activities = activity.Fragments.OfType<SearchFiltersActivitiesFragment>().FirstOrDefault();
            // Prefers the unapplied selection in the activities fragment over the activity's
            // stored one. With no category at all, the switch is disabled and the info label is
            // shown.
            var selectedCategory = activities?.ViewModel?.SelectedItem ?? activity.ViewModel?.CategoryViewModel?.SelectedItem;
            var allowAllSearch = selectedCategory?.AllowAllCountrySearch() == true;
           
            _rdAllCountry.Enabled = allowAllSearch;
            _lblAllCountryInfo.Visibility = allowAllSearch ? ViewStates.Gone : ViewStates.Visible;
        }
        
        private void UpdateDistance()
        {
            if (_lblSelection != null)
                _lblSelection.Text = $"{ViewModel.Distance} km";
        }
        
        private void OnDistanceChanged(object sender, SeekBar.ProgressChangedEventArgs e)
        {
            // The distance never goes below 1 km. Dragging to 0 sets Progress to 1, which fires
            // this handler again with 1, and that second call leaves the value unchanged.
            var safeValue = Math.Max(1, e.Progress);
            _distanceSlider.Progress = safeValue;
            ViewModel.Distance = safeValue;
            UpdateDistance();
        }
        
        private void OnAllCountryToggled(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            // Only the local view model changes; the activity copies it back on Apply.
            ViewModel.AllCountry = e.IsChecked;
        }
        
        private void OnCategoryChanged(object sender, EventArgs e)
        {
            UpdateAllowAll();
        }
    }
}
