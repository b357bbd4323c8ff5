/*
 * Runs a navigation stack of fragments inside one container of the settings screen, with its own
 * title and back button. RetrieveViews adds the root fragment. PushFragment hides the top fragment
 * and adds the new one as a back-stack transaction, and PopFragment reverses it. FragmentStack and
 * TitlesStack are kept in step with those transactions. Each push or pop tells the outgoing
 * fragment it disappeared and the incoming one it appeared, updates the title, and shows the back
 * button only above the root.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AndroidX.Fragment.App;
using Brivilor.Droid.Core.Activities;
using Brivilor.Droid.Core.UI;
using Brivilor.Droid.Core.UI.Controls;

namespace Brivilor.Droid.Activities
{
    public class SettingsNavigationFragment : FragmentBase, IFragmentContainer, INavigationController
    {
        FontButton _btnBack;

        protected override int ResourceLayoutId => Resource.Layout.fragment_settings_navigation;
        
        public bool ShowBackButtonInFirstFragment { get; set; }

        public Fragment CurrentFragment { get; set; }

        IEnumerable<Fragment> INavigationController.FragmentStack => FragmentStack;

        /// <summary>
        /// Fragments in display order, with the root at index 0 and the top last. Index lookups
        /// rely on the root having been added in RetrieveViews.
        /// </summary>
        private IList<Fragment> FragmentStack { get; } = new List<Fragment>();

        /// <summary>
        /// Titles kept in parallel with FragmentStack, so a pop can restore the title of the
        /// fragment below.
        /// </summary>
        private IList<string> TitlesStack { get; } = new List<string>();

        public int ResourceIdFragmentContainer { get; } = Resource.Id.layout_fragment_settings_content;

        public IList<Fragment> Fragments { get; } = new List<Fragment>();

        public virtual void OnFragmentChanged() { }
        public override void OnViewDidAppeared()
        {
            base.OnViewDidAppeared();
        }

        protected override void RetrieveViews(Android.Views.View rootView)
        {
            var fragment = new SettingsFragment(this);
            const string title = "Profil";

            // The root is added without AddToBackStack, so PopBackStack can never remove it.
            var transaction = this.FragmentManager.BeginTransaction();
            transaction.Add(ResourceIdFragmentContainer, fragment);
            transaction.CommitAllowingStateLoss();

            this.FragmentStack.Add(fragment);
            this.TitlesStack.Add(title);

            this.SetTitle(title);

            _btnBack = rootView.FindViewById<FontButton>(Resource.Id.btn_fragment_settings_back);
            _btnBack.Click += (s, e) => this.PopFragment();
            // Hidden at the root. RefreshBackButton shows it once something has been pushed.
            _btnBack.Visibility = Android.Views.ViewStates.Gone;
        }

        /// <summary>
        /// animation selects one of three sets of enter, exit and pop animations. Any other value
        /// adds no custom animation.
        /// </summary>
        public void PushFragment(Fragment newFragment, string title, NavigationAnimationType animation = NavigationAnimationType.RIGHT_TO_LEFT)
        {
            var transaction = this.FragmentManager.BeginTransaction();

            if (animation == NavigationAnimationType.RIGHT_TO_LEFT)
            {
                transaction.SetCustomAnimations(Resource.Animation.slide_right_to_left_enter, Resource.Animation.slide_right_to_left_exit,
                    Resource.Animation.slide_right_to_left_pop_enter,  Resource.Animation.slide_right_to_left_pop_exit);
            }
            else if (animation == NavigationAnimationType.BOTTOM_TO_TOP)
            {
                transaction.SetCustomAnimations(Resource.Animation.slide_bottom_to_top_enter, Resource.Animation.slide_bottom_to_top_exit,
                    Resource.Animation.slide_bottom_to_top_pop_enter,  Resource.Animation.slide_bottom_to_top_pop_exit);
            }
            else if (animation == NavigationAnimationType.FLIP)
            {
                transaction.SetCustomAnimations(Resource.Animation.flip_enter, Resource.Animation.flip_exit,
                    Resource.Animation.flip_pop_enter, Resource.Animation.flip_pop_exit);
            }

            var lastFragment = this.FragmentStack[this.FragmentStack.Count - 1];
            
            // Hides the previous fragment instead of replacing it, so its view and state are still
            // there when it is popped back.
            transaction.Hide(lastFragment);
            transaction.Add(this.ResourceIdFragmentContainer, newFragment);
            this.TitlesStack.Add(title);

            // Recorded on the back stack so the PopBackStack in PopFragment undoes exactly this
            // hide-and-add.
            transaction.AddToBackStack(null);
            transaction.CommitAllowingStateLoss();

            if (lastFragment is IViewContainer vContainer)
                vContainer.OnViewDidDisappeared();
            
            this.FragmentStack.Add(newFragment);

            if (Activity.SupportActionBar != null)
                Activity.SupportActionBar.SetDisplayHomeAsUpEnabled(true);

            this.CurrentFragment = this.FragmentStack[this.FragmentStack.Count - 1];

            if (this.CurrentFragment is IViewContainer vContainer2)
                vContainer2.OnViewDidAppeared();
            
            this.SetTitle(title);
            this.RefreshBackButton();
        }
        
        public void PopFragment()
        {
            // With ShowBackButtonInFirstFragment set, going back at the root finishes the hosting
            // activity.
            if (this.ShowBackButtonInFirstFragment && this.FragmentStack.Count == 1)
            {
                this.Activity.Finish();
            }

            // The root entry is never popped.
            if (this.FragmentStack.Count <= 1)
            {
                return;
            }

            var fragment = this.FragmentStack[this.FragmentStack.Count - 1];

            this.FragmentStack.Remove(fragment);

            if (this.Activity.SupportActionBar != null)
            {
                // A resource id of 0 restores the theme's default up indicator.
                this.Activity.SupportActionBar.SetHomeAsUpIndicator(0);
                this.Activity.SupportActionBar.SetDisplayHomeAsUpEnabled(this.FragmentStack.Count > 1 || this.ShowBackButtonInFirstFragment);
            }

            this.FragmentManager.PopBackStack();
            
            if (fragment is IViewContainer oldContainer)
                oldContainer.OnViewDidDisappeared();

            // Shows the title below the top, then drops the top title. For example, titles
            // [Profil, X] become [Profil] with Profil shown.
            if (this.TitlesStack.Count > 1)
            {
                var title = this.TitlesStack[this.TitlesStack.Count - 2];
                this.SetTitle(title);
                this.TitlesStack.RemoveAt(this.TitlesStack.Count - 1);
            }
            this.CurrentFragment = this.FragmentStack[this.FragmentStack.Count - 1];

            if (this.CurrentFragment is IViewContainer currContainer)
                currContainer.OnViewDidAppeared();

            this.RefreshBackButton();
        }

        private void PopToRootFragment()
        {
            // Each PopFragment call removes one entry, so the loop stops at the root.
            while (this.FragmentStack.Count > 1)
            {
                this.PopFragment();
            }                
        }

        void SetTitle(string title)
        {
            View.FindViewById<Core.UI.Controls.FontTextView>(Resource.Id.tv_fragment_settings_title).Text = title ?? string.Empty;
        }

        void RefreshBackButton()
        {
            _btnBack.Visibility = FragmentStack.Count > 1 ? Android.Views.ViewStates.Visible : Android.Views.ViewStates.Gone;
        }

        /// <summary>
        /// Returns true when back was consumed by popping a fragment, and false at the root so the
        /// caller can handle it.
        /// </summary>
        public override bool OnBackPressed()
        {
            if (this.FragmentStack.Count > 1)
            {
                this.PopFragment();
                return true;
            }

            return false;
        }
    }
}
