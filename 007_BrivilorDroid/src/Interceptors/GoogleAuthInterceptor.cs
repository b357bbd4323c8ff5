using System;
using Android.App;
using Android.Content;
using Android.OS;
using Brivilor.Droid.Activities;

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

            // The redirect URI is parsed here but not forwarded; MainActivity is only brought back
            // to front.
            var uri = new Uri(Intent.Data.ToString());
            var intent = new Intent(this, typeof(MainActivity));
            intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
            StartActivity(intent);

            // Finishing removes this interceptor from the back stack.
            Finish();
        }
    }
}
