/*
 * Shows one first-launch screen whose layout id travels in the fragment's arguments Bundle. A
 * close button in that layout, when there is one, finishes the hosting activity.
 */
using Android.Content.Res;
using Android.OS;
using Android.Util;
using Android.Views;
using AndroidX.Fragment.App;
using AndroidX.ViewPager.Widget;
using Brivilor.Droid.Core.Activities;
using Brivilor.Droid.Core.UI;
using Brivilor.Droid.Core.UI.Controls;
using Brivilor.Droid.Core.UI.Extensions;

namespace Brivilor.Droid.Activities
{
	public class FirstLaunchScreenStep
	{
		public string Title { get; set; }

		public int ResourceId{ get;set;}
	}
	
	public class FirstLaunchScreenFragment : FragmentBase
	{
		private readonly int resourceId;

		protected override int ResourceLayoutId
		{
			get{
				// The field is set only by the id constructor and is not restored when the system
				// recreates the fragment through the empty one, while the Bundle is. So the
				// argument wins, and with neither the id is 0.
				return Arguments != null ? Arguments.GetInt("resourceId", resourceId) : resourceId;
			}
		}

		public new FirstLaunchActivity Activity
		{
			get
			{
				return base.Activity as FirstLaunchActivity;
			}
		}

		public FirstLaunchScreenFragment()
		{
		}

		public FirstLaunchScreenFragment(int resourceId)
		{
			this.resourceId = resourceId;
			var args = new Bundle();
			args.PutInt("resourceId", resourceId);
			Arguments = args;
		}

		protected override void RetrieveViews(View rootView)
		{
			var closeButton = rootView.FindViewById<FontButton>(Resource.Id.closeButton);
			if (closeButton != null)
			{
				closeButton.Click += (s, e) => Activity.Finish();
			}
		}
	}

}
