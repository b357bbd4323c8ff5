using System;
using Android.App;
using Android.Content;
using Android.OS;
using Brivilor.Core.Helpers;
using Brivilor.Droid.Activities;
using Brivilor.Droid.Activities.Authentication;

namespace Brivilor.Droid.Interceptors
{
    [Activity(Label = "GoogleAuthInterceptor", Exported = true),
     IntentFilter(
        new string[] { Intent.ActionView },
        Categories = new string[] {
            Intent.CategoryDefault,
            Intent.CategoryBrowsable
        },
        DataSchemes = new string[] { "com.brivilor.android.fr" },
        DataPaths = new string[] { "/oauth2redirect" })
    ]
    public class GoogleAuthInterceptor : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // The redirect's parameters go to the login screen that opened the browser, which
            // signs the user in with them; without one, MainActivity is only brought back to front.
            var uri = new Uri(Intent.Data.ToString());
            if (BrivilorDroidApp.Current.Activity is LoginActivityBrivilor loginActivity)
            {
                _ = loginActivity.CompleteExternalLogin(uri.ParseQuery());
            }
            else
            {
                var intent = new Intent(this, typeof(MainActivity));
                intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
                StartActivity(intent);
            }

            // Finishing removes this interceptor from the back stack.
            Finish();
        }
    }
}
