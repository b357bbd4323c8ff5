/*
 * Opens a screen with a close button that finishes the activity. During creation it shows
 * InvitAssoFragment in its fragment container.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using Google.Android.Material.BottomSheet;
using Java.Lang;
using Java.Nio.Channels;
using Brivilor.Droid.Activities;
using Brivilor.Droid.Core.Activities;
using Brivilor.Droid.Core.UI;
using Brivilor.Droid.Core.UI.Controls;
using Brivilor.Droid.Core.UI.Extensions;

namespace Brivilor.Droid.Activities
{
    /// <summary>
    /// Keyboard, orientation and screen-size changes are handled in place, so the fragment and its
    /// typed text are not recreated.
    /// </summary>
    [Activity(Theme = "@style/Theme.App", ConfigurationChanges = ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden | ConfigChanges.Orientation | ConfigChanges.ScreenSize, WindowSoftInputMode = SoftInput.AdjustResize)]
	public class InvitAssoActivity : FragmentActivityBase
	{
        public override int ResourceIdFragmentContainer => Resource.Id.invitAssoFragmentContainer;

		protected override int ResourceLayoutId => Resource.Layout.activity_inviting_asso;

		protected override int ResourceIdLoaderView => Resource.Id.loaderView;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
			FontButton closeButton = FindViewById<FontButton>(Resource.Id.closeButton);
			closeButton.Click += (s, e) => Finish();
            // This runs after the close button is wired, once base creation has completed.
            this.ShowFragment<InvitAssoFragment>();
        }
    }
}
