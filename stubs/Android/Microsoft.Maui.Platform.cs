// Stand-in for the Android-only members of Microsoft.Maui.ApplicationModel.Platform (Init, OnResume, OnNewIntent,
// OnRequestPermissionsResult), which keep the current activity and the last intent and permission results; plus empty
// markers for Microsoft.Maui.Graphics and Microsoft.Maui.ApplicationModel.Communication, which 007 imports without using.
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;

namespace Microsoft.Maui.ApplicationModel
{
    public static class Platform
    {
        public static Activity? CurrentActivity { get; private set; }
        public static Intent? LastIntent { get; private set; }

        public static void Init(Activity activity, Bundle? bundle)
        {
            CurrentActivity = activity;
        }
        public static void OnResume(Activity? activity = null)
        {
            if (activity != null) CurrentActivity = activity;
        }
        public static void OnNewIntent(Intent? intent) => LastIntent = intent;
        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults) { }
    }
}

namespace Microsoft.Maui.Graphics { public sealed class AndroidStubsGraphicsMarker { } }
namespace Microsoft.Maui.ApplicationModel.Communication { public sealed class AndroidStubsCommunicationMarker { } }
