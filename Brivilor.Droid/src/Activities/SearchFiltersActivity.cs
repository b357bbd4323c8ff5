/*
 * Shows three filter sections stacked in one ScrollView: distance, activities (category) and
 * advanced features. The toolbar buttons scroll to a section, and the section at the top of the
 * scroll is highlighted. Each fragment edits its own view model, copied from this activity's
 * SearchCriteriaViewModel in OnCreate, so edits stay local. Only ApplyChanges copies them back,
 * raises a single criteria-changed event and finishes, while the close button finishes without
 * copying. When the window gains focus, every section gets a minimum height equal to the scroll
 * view. After a short delay the activities section is selected and all sections are made visible,
 * and the bottom button panel fades out while the keyboard is shown.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using Brivilor.Core.Helpers;
using Brivilor.Common.ViewModels.Components;
using Brivilor.Common.ViewModels.SearchCriteria;
using Brivilor.Droid.Core.Activities;
using Brivilor.Droid.Core.Extensions;
using Brivilor.Droid.Core.UI.Controls;
using Brivilor.Droid.Core.UI.Extensions;

namespace Brivilor.Droid.Activities
{
    /// <summary>
    /// Listing these configuration changes means the activity handles them itself instead of being
    /// recreated, so the sections and their unapplied edits survive rotation and keyboard changes.
    /// </summary>
    [Activity(Theme = "@style/Theme.App", WindowSoftInputMode = SoftInput.AdjustResize, ConfigurationChanges = ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden | ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class SearchFiltersActivity : FragmentActivityBase
    {
        private ScrollView _scrollView;
        private FontButton _btnDistance;
        private FontButton _btnActivities;
        private FontButton _btnAdvanced;
        private FontButton _btnApply;
        private View _pnlButtons;

        /// <summary>
        /// Kept as fields so ApplyChanges can read each fragment's view model directly.
        /// </summary>
        private SearchFiltersDistanceFragment _distanceFragment;
        private SearchFiltersActivitiesFragment _activitiesFragment;
        private SearchFiltersAdvancedFragment _advancedFragment;
        
        public override int ResourceIdFragmentContainer => Resource.Id.activity_search_filters_container;
        protected override int ResourceLayoutId => Resource.Layout.search_filters_activity;
        protected override int ResourceIdLoaderView => Resource.Id.loader_view;
        public SearchCriteriaViewModel ViewModel { get; }

        public SearchFiltersActivity()
        {
            ViewModel = BrivilorDroidApp.Current.CreateViewModel<SearchCriteriaViewModel>();
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            
            FindViewById<FontButton>(Resource.Id.button_close).Click += (s,e) => Finish();
            
            // Fragment navigation
            _btnDistance = FindViewById<FontButton>(Resource.Id.btn_distance);
            _btnDistance.Click += (s,e) => ShowDistanceFragment();
            
            _btnActivities = FindViewById<FontButton>(Resource.Id.btn_activités);
            _btnActivities.Click += (s,e) => ShowActivitiesFragment();
            
            _btnAdvanced = FindViewById<FontButton>(Resource.Id.btn_filters);
            _btnAdvanced.Click += (s,e) => ShowAdvancedFragment();
            
            // Apply button
            _btnApply = FindViewById<FontButton>(Resource.Id.btn_apply);
            _btnApply.Click += (s,e) => ApplyChanges();
            
            // ScrollView
            _scrollView = FindViewById<ScrollView>(Resource.Id.SCROLLVIEW);
            _scrollView.ScrollChange += OnScrollChanged;

            _pnlButtons = FindViewById(Resource.Id.pnl_buttons);
            
            // Fragments
            _distanceFragment = new SearchFiltersDistanceFragment();
            // Seeds the fragment's private copy from the current criteria. Edits made there reach
            // ViewModel only through ApplyChanges.
            _distanceFragment.ViewModel.Distance = ViewModel.DistanceViewModel.Distance;
            _distanceFragment.ViewModel.AllCountry = ViewModel.DistanceViewModel.AllCountry;
            
            _activitiesFragment = new SearchFiltersActivitiesFragment();
            // The category list is applied before the selection. The input text is then set to the
            // selected name, or null when nothing is selected.
            _activitiesFragment.ViewModel.ApplyCategories(ViewModel.CategoryViewModel.AllCategories);
            _activitiesFragment.ViewModel.SelectedItem = ViewModel.CategoryViewModel.SelectedItem;
            _activitiesFragment.ViewModel.Input = _activitiesFragment.ViewModel.SelectedItem?.Name;
            
            _advancedFragment = new SearchFiltersAdvancedFragment();
            _advancedFragment.ViewModel.FeatureTypes.SetItems(ViewModel.FeaturesViewModel.FeatureTypes);
            _advancedFragment.ViewModel.SelectedItemIds.SetItems(ViewModel.FeaturesViewModel.SelectedItemIds);
            _advancedFragment.ViewModel.ScheduleDay = ViewModel.FeaturesViewModel.ScheduleDay;
            _advancedFragment.ViewModel.ScheduleStartTime = ViewModel.FeaturesViewModel.ScheduleStartTime;
            _advancedFragment.ViewModel.ScheduleEndTime = ViewModel.FeaturesViewModel.ScheduleEndTime;
            
            AttachKeyboardListener();
            
            // Added in this order to the same container. OnScrollChanged's reverse scan expects
            // each later fragment to sit lower in the scroll.
            foreach (var f in new FragmentBase []{_distanceFragment, _activitiesFragment, _advancedFragment})
                Fragments.Add(f);
            
            /* loading all fragments and adding them to the container*/
            FragmentTransaction transaction = SupportFragmentManager.BeginTransaction();
            foreach (var f in Fragments)
                transaction.Add(ResourceIdFragmentContainer, f);
            // Without a back stack, Back leaves the activity instead of removing sections one by
            // one.
            transaction
                .DisallowAddToBackStack()
                .Commit();
        }

        public override void OnWindowFocusChanged(bool hasFocus)
        {
            base.OnWindowFocusChanged(hasFocus);
            
            // Making each section at least one viewport tall lets the last section's top be
            // scrolled to the top of the view.
            var minHeight = _scrollView.Height;
            foreach (var f in Fragments)
                f.View.SetMinimumHeight(minHeight);
            
            // This runs on every focus change, but the initial section is chosen only while none
            // is current yet.
            if (CurrentFragment == null)
            {
                TaskHelper.RunInBackground(async () =>
                {
                    // The check is repeated after the 100 ms wait because a scroll during the wait
                    // may already have set CurrentFragment.
                    await Task.Delay(100);
                    if (CurrentFragment == null)
                    {
                        this.InvokeOnMainThread(() =>
                        {
                            CurrentFragment = _activitiesFragment;
                            UpdateToolbar();
                            // Jumps to the section without animation, then reveals the sections,
                            // which each started invisible in RetrieveViews.
                            ShowActivitiesFragment(false);
                            
                            foreach (var f in Fragments)
                                f.View.Visibility = ViewStates.Visible;
                        });
                    }
                });
            }
        }
        
        public void ShowDistanceFragment(bool animated = true)
        {
            this.CloseKeyboard();
            ScrollToFragment<SearchFiltersDistanceFragment>(animated);
        }
        
        public void ShowActivitiesFragment(bool animated = true)
        {
            this.CloseKeyboard();
            ScrollToFragment<SearchFiltersActivitiesFragment>(animated);
        }
        
        public void ShowAdvancedFragment(bool animated = true)
        {
            this.CloseKeyboard();
            ScrollToFragment<SearchFiltersAdvancedFragment>(animated);
        }
        
        private void ScrollToFragment<T>(bool animated = true) where T : FragmentBase
        {
            // Takes the first fragment of type T, or null when there is none, in which case
            // ScrollToFragment does nothing.
            var fragment = Fragments.OfType<T>().FirstOrDefault();
            ScrollToFragment(fragment, animated);
        }
        
        private void ScrollToFragment(FragmentBase fragment, bool animated = true)
        {
            if (fragment == null)
                return;
            
            // Scrolls so the fragment's top edge sits at the top of the scroll view.
            if (animated)
                _scrollView.SmoothScrollTo(0, fragment.View.Top);
            else
                _scrollView.ScrollTo(0, fragment.View.Top);
        }
        
        private void OnScrollChanged(object sender, View.ScrollChangeEventArgs e)
        {
            // Scans from the bottom section up; the first one whose top is at or above ScrollY is
            // the current one. Example: with tops 0, 1200 and 2600 and ScrollY 1500, advanced is
            // skipped and activities is chosen. ScrollY 0 picks distance.
            foreach (var f in Fragments.AsEnumerable().Reverse())
            {
                if (f.View.Top <= e.ScrollY)
                {
                    // The toolbar is redrawn only when the current section actually changes.
                    if (CurrentFragment != f)
                    {
                        CurrentFragment = f;
                        UpdateToolbar();
                    }
                    break;
                }
            }
        }
        
        private void UpdateToolbar()
        {
            // With no current fragment, the type is null and all three buttons are unselected.
            var currentType = CurrentFragment?.GetType();
            _btnDistance.Selected = currentType == typeof(SearchFiltersDistanceFragment);
            _btnActivities.Selected = currentType == typeof(SearchFiltersActivitiesFragment);
            _btnAdvanced.Selected = currentType == typeof(SearchFiltersAdvancedFragment);
        }
        
        public void ApplyDistance(SearchCriteriaDistanceViewModel viewModel)
        {
            ViewModel.DistanceViewModel.Distance = viewModel.Distance;
            ViewModel.DistanceViewModel.AllCountry = viewModel.AllCountry;
        }
        
        public void ApplyCategory(SearchCriteriaCategoryViewModel viewModel)
        {
            // Only a non-null selection is applied, so clearing the choice in the fragment keeps
            // the previous category. The item is looked up by Id in this view model's own
            // AllCategories, and the result is null if no Id matches.
            if (viewModel.SelectedItem != null)
            {
                ViewModel.CategoryViewModel.ApplyCategories(ViewModel.CategoryViewModel.AllCategories);
                ViewModel.CategoryViewModel.SelectedItem = ViewModel.CategoryViewModel.AllCategories.FirstOrDefault(p => p.Id == viewModel.SelectedItem?.Id);
            }
        }

        public void ApplyFeatures(SearchCriteriaFeaturesViewModel viewModel)
        {
            // Only the selection and the schedule are copied back; FeatureTypes stays as it was.
            ViewModel.FeaturesViewModel.SelectedItemIds.SetItems(viewModel.SelectedItemIds);
            ViewModel.FeaturesViewModel.ScheduleDay = viewModel.ScheduleDay;
            ViewModel.FeaturesViewModel.ScheduleStartTime = viewModel.ScheduleStartTime;
            ViewModel.FeaturesViewModel.ScheduleEndTime = viewModel.ScheduleEndTime;
        }
        
        public void ApplyChanges()
        {
            // The flag is set around all three copies and cleared before the explicit raise below.
            ViewModel.DisableCriteriaChangedNotifications = true;
            ApplyDistance(_distanceFragment.ViewModel);
            ApplyCategory(_activitiesFragment.ViewModel);
            ApplyFeatures(_advancedFragment.ViewModel);
            ViewModel.DisableCriteriaChangedNotifications = false;
            
            // One event for the three groups; the search listening to it runs again.
            ViewModel.RaiseCriteriasChanged(fromLocation: false); 
            Finish();
        }
        
        protected override void OnShowKeyboard(int keyboardHeight)
        {
            BrivilorDroidApp.Current.LogDebug($"OnShowKeyboard: {keyboardHeight}");
            // The bottom buttons fade out while the keyboard is up and fade back in when it hides.
            _pnlButtons?.FadeOut();
        }
        
        protected override void OnHideKeyboard()
        {
            BrivilorDroidApp.Current.LogDebug($"OnHideKeyboard");
            _pnlButtons?.FadeIn();
        }
        
    }
}
