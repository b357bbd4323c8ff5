/*
 * Hosts a search-filter fragment where the user picks categories, shown inside this activity's
 * layout. The fragment and its view model are created in the constructor, before any lifecycle
 * call, so ViewModel can be read even before OnCreate runs. OnCreate then wires the cancel button
 * and puts the fragment into its container.
 */
using Android.App;
using Android.OS;
using AndroidX.Fragment.App;
using Brivilor.Common.ViewModels.Components;
using Brivilor.Droid.Activities;
using Brivilor.Droid.Core.Activities;
using Brivilor.Droid.Core.UI;
using Brivilor.Droid.Core.UI.Controls;
using Brivilor.Droid.Core.UI.Extensions;
using UIExtensions = Brivilor.Droid.Core.UI.Extensions.UIExtensions;

namespace Brivilor.Droid.Activities
{
    [Activity(
        Theme = "@style/Theme.App",
        ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.Keyboard | Android.Content.PM.ConfigChanges.KeyboardHidden,
        WindowSoftInputMode = Android.Views.SoftInput.AdjustResize)]
    public class CategorySelectActivity : FragmentActivityBase
    {
        /// <summary>
        /// Created once in the constructor and never replaced, so ViewModel returns the same
        /// instance for the whole life of the activity.
        /// </summary>
        SearchFiltersActivitiesFragment _fragment;

        public override int ResourceIdFragmentContainer => Resource.Id.layout_group_filters;

        protected override int ResourceLayoutId => Resource.Layout.activity_category_select;

        protected override int ResourceIdLoaderView => Resource.Id.layout_loader;

        public SearchCriteriaCategoryViewModel ViewModel => _fragment?.ViewModel;

        public CategorySelectActivity()
        {
            _fragment = new SearchFiltersActivitiesFragment()
            {
                HideView = false,
                ShouldRezizeList = false
            };

            // Cleared here, before the fragment is shown, so the view model starts with this flag
            // off on this screen.
            _fragment.ViewModel.SetPreferences = false;
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            FindViewById<FontButton>(Resource.Id.btn_category_cancel).Click += (s, e) =>
            {
                // The keyboard is closed before Finish so it does not stay open over the screen
                // below.
                UIExtensions.CloseKeyboard(this);
                Finish();
            };
            
            // Called after base.OnCreate so the layout that holds the fragment container is
            // already inflated.
            this.ShowFragment(this, _fragment, this.SupportFragmentManager, false);            
        }
    }
}
