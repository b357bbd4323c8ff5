/*
 * Serves as the welcome screen of the login flow. The fragment gives FragmentBase its layout id,
 * then wires five buttons to the hosting login activity, which does the login, form switching and
 * registration.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using Brivilor.Droid.Adapters;
using Brivilor.Droid.Core.Activities;
using Brivilor.Droid.Core.UI.Controls;

namespace Brivilor.Droid.Activities.Authentication
{
    public class WelcomeScreenFragment : FragmentBase
    {
        protected override int ResourceLayoutId => Resource.Layout.FragWelcomeScreen;

        /// <summary>
        /// Cast with as, so this is null unless the host is a LoginActivityBrivilor. Handlers read
        /// it on each click, not when attached.
        /// </summary>
        public new LoginActivityBrivilor Activity => base.Activity as LoginActivityBrivilor;

        protected override void RetrieveViews(View rootView)
        {
            rootView.FindViewById<FontButton>(Resource.Id.btnLogin).Click += (s, e) => Activity.ShowLoginForm();
            // Social logins await the activity's task inside async handlers, while the login and
            // register buttons call synchronous form switches.
            rootView.FindViewById<FontButton>(Resource.Id.btnLoginFacebook).Click += async (s, e) => await Activity.LoginWithFacebook();
            rootView.FindViewById<FontButton>(Resource.Id.btnLoginGoogle).Click += async (s, e) => await Activity.LoginWithGoogle();
            rootView.FindViewById<FontButton>(Resource.Id.btnLoginApple).Click += async (s, e) => await Activity.LoginWithApple();
            rootView.FindViewById<FontButton>(Resource.Id.btnRegister).Click += (s, e) => Activity.ShowRegistrationForm();
        }
    }
}
