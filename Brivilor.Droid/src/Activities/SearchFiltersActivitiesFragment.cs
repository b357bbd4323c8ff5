/*
 * Shows the category search step of the filters screen. It builds a CategorySelector_Component
 * over its own SearchCriteriaCategoryViewModel, loads that view model in the background, and sizes
 * the selector's list to fill the space above the soft keyboard. The keyboard callbacks, the
 * post-load step and OnViewDidAppeared all call ResizeList, which stores the last keyboard height
 * so later resizes reuse it. Choosing an item refreshes the selector and dismisses the keyboard.
 * The view model is created in the constructor, so the hosting activity can seed it before any
 * view exists.
 */
using Android.Views;
using AndroidX.Fragment.App;
using Brivilor.Core.Helpers;
using Brivilor.Common.ViewModels.Components;
using Brivilor.Droid.Activities.Components;
using Brivilor.Droid.Core.Activities;
using Brivilor.Droid.Core.Binders;
using Brivilor.Droid.Core.Extensions;
using Brivilor.Droid.Core.UI.Extensions;

namespace Brivilor.Droid.Activities
{
    public class SearchFiltersActivitiesFragment : FragmentBase
    {
        private CategorySelector_Component categorySelector;
        
        /// <summary>
        /// Last keyboard height given to ResizeList, or 0 when the keyboard is hidden. The resize
        /// after loading and the one in OnViewDidAppeared reuse it.
        /// </summary>
        private int _currentKeyboardHeight = 0;
        
        /// <summary>
        /// When true, which is the default, RetrieveViews starts the root view invisible until the
        /// host makes it visible.
        /// </summary>
        public bool HideView { get; set; } = true;
        /// <summary>
        /// When false, ResizeList leaves the list height alone and also stops recording the
        /// keyboard height.
        /// </summary>
        public bool ShouldRezizeList { get; set; } = true;
        
        public SearchCriteriaCategoryViewModel ViewModel { get; private set; }
        protected override int ResourceLayoutId => Resource.Layout.search_filters_activity_fragment_activities;

        public SearchFiltersActivitiesFragment()
        {
            ViewModel = BrivilorDroidApp.Current.CreateViewModel<SearchCriteriaCategoryViewModel>();
            // Removed again in OnDestroy. The handler uses ?. because a selection can change
            // before RetrieveViews has built the selector.
            ViewModel.SelectedItemChanged += OnSelectedItemChanged;
        }
        
        protected override void RetrieveViews(View rootView)
        {
            categorySelector = new CategorySelector_Component(ViewModel);
            categorySelector.RetrieveViews(rootView);
            
            // The list fades in while the input has focus and fades out when it loses focus, so it
            // starts hidden.
            categorySelector.InputField.FocusChange += (s, e) => { categorySelector.ListView.Fade(e.HasFocus); };
            categorySelector.ListView.FadeOut();
            
            AttachKeyboardListener();
            
            // Initialize runs off the main thread. The adapter refresh and the resize touch views,
            // so they are posted back to the main thread.
            TaskHelper.RunInBackground(async () =>
            {
                await ViewModel.Initialize();
                this.InvokeOnMainThread(() =>
                {
                    categorySelector.Adapter?.NotifyDataSetChanged();
                    ResizeList(_currentKeyboardHeight);
                });
            });
            
            if(HideView)
                rootView.Visibility = ViewStates.Invisible;
        }
        
        private void ResizeList(int kbDelta)
        {
            if (!ShouldRezizeList)
                return;

            _currentKeyboardHeight = kbDelta;
            
            // Example: View.Height 1800, list Top 300 and keyboard 700 give 800 px. With the
            // keyboard hidden (0) they give 1500 px.
            var height = View.Height - categorySelector.ListView.Top - kbDelta;
            
            BrivilorDroidApp.Current.LogDebug($"ResizeList {View.Height} ; {categorySelector.ListView.Top} ; {height} ({kbDelta})");
            
            categorySelector.ListView.SetRelativeLayoutParametersHeight(height);
        }
        
        public override void OnViewDidAppeared()
        {
            base.OnViewDidAppeared();
            ResizeList(_currentKeyboardHeight);
        }

        protected override IEnumerable<IAndroidFieldBinder> PrepareBindings()
        {
            // Uses the selector built in RetrieveViews, so it needs RetrieveViews to have run
            // first.
            return categorySelector.PrepareBindings();
        }

        private void OnSelectedItemChanged(object sender, EventArgs e)
        {
            categorySelector?.UpdateFromSelection();
            
            // Only when the user was typing: the keyboard is closed and focus is cleared. The
            // focus handler then fades the list out.
            if (categorySelector?.InputField.HasFocus == true)
            {
                this.CloseKeyboard();
                categorySelector.InputField.ClearFocus();
            }
        }
        
        protected override void OnShowKeyboard(int keyboardHeight) 
        {
            BrivilorDroidApp.Current.LogDebug($"OnShowKeyboard: {keyboardHeight}");
            ResizeList(keyboardHeight);
        }
        
        protected override void OnHideKeyboard() 
        {
            BrivilorDroidApp.Current.LogDebug($"OnHideKeyboard");
            // A height of 0 gives the list the full space below its top.
            ResizeList(0);
        }
        
        public override void OnDestroy()
        {
            // Unsubscribes so the view model no longer calls into this destroyed fragment.
            ViewModel.SelectedItemChanged -= OnSelectedItemChanged;
            base.OnDestroy();
        }
    }
}
