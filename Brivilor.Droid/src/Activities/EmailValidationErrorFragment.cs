/*
 * A failure screen shown by the pending-validation activity, whose close button finishes the
 * hosting activity.
 */
using Android.Views;
using Android.Widget;
using Brivilor.Droid.Core.Activities;
using Brivilor.Droid.Core.Extensions;
using Brivilor.Droid.Core.UI.Controls;

namespace Brivilor.Droid.Activities
{
    public class EmailValidationErrorFragment : FragmentBase
    {
        protected override int ResourceLayoutId => Resource.Layout.FragmentEmailValidationError;

        protected override void RetrieveViews(View rootView)
        {
            rootView.FindViewById<FontButton>(Resource.Id.btnClose).Click += (s, e) =>
            {
                Activity.Finish();
            };
        }
    }
}
