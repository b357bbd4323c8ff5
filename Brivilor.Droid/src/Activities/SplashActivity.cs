/*
 * Splash screen that names MainActivity and the splash layout for its base class. When Hide is
 * called, it removes the loader and animates the splash content away before closing. NoHistory
 * keeps it off the back stack.
 */
using Android.App;
using Android.Animation;
using Brivilor.Droid.Activities;
using Brivilor.Droid.Core.Activities;
using Brivilor.Droid.Core.Extensions;

namespace Brivilor.Droid.Activities
{
    [Activity(NoHistory = true, Label = "@string/app_name", Theme = "@style/Theme.Splash", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class SplashActivity : SplashActivityBase
    {
        protected override System.Type MainActivityType => typeof(MainActivity);

        protected override int ResourceLayoutSplash => Resource.Layout.activity_splash;

        public override void Hide()
        {
            Brivilor.Core.App.Current.LogDebug("Hidding splash");

            this.FindViewById(Resource.Id.layout_splash_loader).Visibility = Android.Views.ViewStates.Gone;

            var rootView = this.FindViewById(Resource.Id.layout_splash_content);
            // Returns without animating when the content view is not in the layout.
            if (rootView == null)
                return;

            // The extra animators scale the content to twice its size around its centre while it
            // fades. For example, a width of 1080 puts PivotX at 540. Close runs in the completion
            // callback.
            rootView.FadeOut(() => this.Close(), true, null, (anims, view) =>
            {
                (view as Android.Views.ViewGroup).PivotX = (view as Android.Views.ViewGroup).Width / 2f;
                (view as Android.Views.ViewGroup).PivotY = (view as Android.Views.ViewGroup).Height / 2f;

                anims.Add(ObjectAnimator.OfFloat(view, "ScaleX", 2f));
                anims.Add(ObjectAnimator.OfFloat(view, "ScaleY", 2f));
            }, 750);
        }

        public override void Finish()
        {
            base.Finish();
        }
    }
}
