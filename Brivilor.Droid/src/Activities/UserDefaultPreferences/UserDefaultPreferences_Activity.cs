/*
 * Rotation, screen-size and keyboard changes are declared as handled, so Android does not recreate
 * the activity or the filter fragment made in its constructor for them. AdjustResize shrinks the
 * window above the soft keyboard. OnCreate wires the save button, then shows that fragment in the
 * filter container.
 */
using Android.App;
using Android.OS;
using Brivilor.Droid.Core.Activities;
using Brivilor.Droid.Core.UI;
using Brivilor.Droid.Core.UI.Controls;
using UIExtensions = Brivilor.Droid.Core.UI.Extensions.UIExtensions;

namespace Brivilor.Droid.Activities.UserDefaultPreferences
{
    /// <summary>
    /// First-run preferences: the user picks the activity searched by default (kept by the
    /// category view model under "SearchActivity"), then confirms, which marks the preferences as
    /// completed for MainActivity.
    /// </summary>
    [Activity(
        Theme = "@style/Theme.App",
        ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.Keyboard | Android.Content.PM.ConfigChanges.KeyboardHidden,
        WindowSoftInputMode = Android.Views.SoftInput.AdjustResize)]
    public class UserDefaultPreferences_Activity : FragmentActivityBase
    {
        SearchFiltersActivitiesFragment _fragment;

        public override int ResourceIdFragmentContainer => Resource.Id.layout_group_filters;

        protected override int ResourceLayoutId => Resource.Layout.activity_user_default_preferences;

        protected override int ResourceIdLoaderView => Resource.Id.layout_loader;

        public UserDefaultPreferences_Activity()
        {
            // Made before OnCreate runs, so each activity instance has exactly one fragment of its
            // own to show.
            _fragment = new SearchFiltersActivitiesFragment()
            {
                HideView = false,
                ShouldRezizeList = false
            };
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            FindViewById<FontButton>(Resource.Id.btnSave).Click += (s, e) =>
            {
                UIExtensions.CloseKeyboard(this);
                BrivilorDroidApp.Current.NotyfyUserPreferenceCompleted();
                // Guards against a second Finish when the button is tapped again while the
                // activity is already closing.
                if (!IsFinishing)
                {
                    Finish();
                }
            };

            // Placed after base.OnCreate and the button lookup, so the layout holding the fragment
            // container is already in place.
            this.ShowFragment(this, _fragment, this.SupportFragmentManager, false);
        }
    }
}
