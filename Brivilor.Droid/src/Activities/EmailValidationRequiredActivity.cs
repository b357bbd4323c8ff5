/*
 * An activity that only inflates its layout and declares its loader and alert panel ids; its
 * fragment container id is 0 rather than a resource id, so it names no container for child
 * fragments.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Brivilor.Droid.Core.Activities;
using Brivilor.Droid.Core.Extensions;
using Brivilor.Droid.Core.UI.Controls;

namespace Brivilor.Droid.Activities
{
    [Activity(Theme = "@style/Theme.App", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize, WindowSoftInputMode = SoftInput.AdjustPan)]
    public class EmailValidationRequiredActivity : FragmentActivityBase
    {
        public override int ResourceIdFragmentContainer => 0;
        protected override int ResourceLayoutId => Resource.Layout.ActivityEmailValidationRequired;
        protected override int ResourceIdLoaderView => Resource.Id.loader;
        protected override int ResourceIdAlertPanel => Android.Resource.Id.Content;
    }
}
