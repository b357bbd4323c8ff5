/*
 * Hosts the password-reset screen. The activity creates one PasswordResetViewModel, inflates its
 * layout and shows a PasswordResetFragment that receives that same instance, so the fragment's
 * bindings and save act on the activity's view model.
 */
using Android.App;
using Android.Content.PM;
using Android.Views;
using Brivilor.Common.ViewModels;
using Brivilor.Droid.Core.UI;

namespace Brivilor.Droid.Activities
{
    [Activity (
        Theme = "@style/Theme.App", 
        ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize, 
        WindowSoftInputMode = SoftInput.AdjustResize
    )]
    public class PasswordResetActivity : Core.Activities.FragmentActivityBase
    {
        public override int ResourceIdFragmentContainer => Resource.Id.fragment_container;

        protected override int ResourceLayoutId => Resource.Layout.activity_password_reset;

        protected override int ResourceIdLoaderView => Resource.Id.ActivityWaitingView;

        protected override int ResourceIdAlertPanel => Android.Resource.Id.Content;

        public PasswordResetViewModel ViewModel { get; }

        public PasswordResetActivity()
        {
            // This is set in the constructor, so it already holds a value before base.OnCreate
            // runs and before the fragment callback reads it.
            this.ViewModel = BrivilorDroidApp.Current.CreateViewModel<PasswordResetViewModel>();
        }

        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // The back button closes the screen by finishing the activity.
            FindViewById<Core.UI.Controls.FontButton>(Resource.Id.backButton).Click += (s,e) => this.Finish();

            this.ShowFragment<PasswordResetFragment>(false, fragment =>
            {
                fragment.ViewModel = this.ViewModel;
            });

        }
    }
}
