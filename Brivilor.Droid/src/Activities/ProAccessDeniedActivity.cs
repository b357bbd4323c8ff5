/*
 * Shows an access-denied screen whose only action is logging out: the button clears the current
 * user through App.Current.SetCurrentUser(null, true) and then closes the activity.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Net;
using Android.OS;
using Android.Webkit;
using Android.Widget;
using Brivilor.Core;
using Brivilor.Droid.Core.Activities;
using Brivilor.Droid.Core.Extensions;
using Brivilor.Droid.Core.Helpers;
using Brivilor.Droid.Core.UI.Controls;

namespace Brivilor.Droid.Activities
{
    [Activity(Theme = "@style/Theme.App", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize, WindowSoftInputMode = Android.Views.SoftInput.AdjustResize)]
    public class ProAccessDeniedActivity : FragmentActivityBase
    {
        public override int ResourceIdFragmentContainer => 0;
        protected override int ResourceLayoutId => Resource.Layout.activity_pro_access_denied;
        protected override int ResourceIdLoaderView => Resource.Id.layout_loader_full_container;
        protected override int ResourceIdAlertPanel => Android.Resource.Id.Content;

        #region Lifecycle
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            //Actions
            FindViewById<FontButton>(Resource.Id.buttonLogout).Click += OnLogoutClicked;
        }
        #endregion

        #region Core

        private void OnLogoutClicked(object sender, EventArgs e)
        {
            // The user is cleared before Finish, so the screen closes only after the logout call
            // has returned.
            App.Current.SetCurrentUser(null, true);
            Finish();
        }
        #endregion
    }
}
