/*
 * Runs a three-page first-launch walkthrough. OnCreate wires the close button to finish the
 * activity, binds a ViewPager to a FirstLaunchPagerAdapter, shows the first step's title and
 * collects three indicator buttons. Because the activity registers itself as the page-change
 * listener, OnPageSelected keeps the toolbar title and those indicators matched to the page on
 * screen. It reuses the two colours read in OnCreate on every page change.
 */
using System;
using System.Linq;
using AndroidX.ViewPager.Widget;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.App;
using AndroidX.Core.App;
using Android.Graphics.Drawables;
using Android.Runtime;
using AndroidX.Core.Content;
using AndroidX.Core.View;
using Android.Content.Res;
using Android.Widget;
using Brivilor.Droid.Core.Activities;
using Brivilor.Droid.Core.UI.Controls;
using Brivilor.Droid.Core.UI;

namespace Brivilor.Droid.Activities
{
	/// <summary>
	/// Rotation and screen-size changes are handled in place instead of recreating the activity, so
	/// the pager and the fields below keep their state.
	/// </summary>
	[Activity(
		Theme = "@style/Theme.App",
		ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize,
		WindowSoftInputMode = SoftInput.AdjustResize)]
	public class FirstLaunchActivity : FragmentActivityBase, ViewPager.IOnPageChangeListener
	{
		private ViewPager viewPager;

		private FirstLaunchPagerAdapter viewPagerAdapter;

		private TextView lblPageTitle;

		private FontButton[] fontButtonPager;

		private Color primaryDarkColor;

		private Color lighGrayTextColor;

		/// <summary>
		/// The same id is used to find the ViewPager in OnCreate, and the adapter uses it to build
		/// fragment tags.
		/// </summary>
		public override int ResourceIdFragmentContainer
		{
			get
			{
				return Resource.Id.firstLaunchFragmentContainer;
			}
		}

		protected override int ResourceLayoutId
		{
			get
			{
				return Resource.Layout.activity_first_launch;
			}
		}

		protected override int ResourceIdLoaderView
		{
			get
			{
				return Resource.Id.loaderView;
			}
		}

		/// <summary>
		/// Alerts are attached to the platform's root content view, not to a view from this layout.
		/// </summary>
		protected override int ResourceIdAlertPanel
		{
			get { return Android.Resource.Id.Content; }
		}

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			primaryDarkColor = new Color(ContextCompat.GetColor(this, Resource.Color.bravivioColorPrimaryDark));
			lighGrayTextColor = new Color(ContextCompat.GetColor(this, Resource.Color.brivilor_gray_240));

			var closeButton = FindViewById<FontButton>(Resource.Id.closeButton);
			closeButton.Click += (s, e) => Finish();

			viewPager = FindViewById<ViewPager>(Resource.Id.firstLaunchFragmentContainer);
			viewPagerAdapter = new FirstLaunchPagerAdapter(SupportFragmentManager);
			viewPager.Adapter = viewPagerAdapter;
			// Registering this activity is what routes page changes to OnPageSelected; the two
			// scroll callbacks are deliberately empty.
			viewPager.SetOnPageChangeListener(this);

			lblPageTitle = FindViewById<TextView>(Resource.Id.toolbarTitle);
			// The first page's title is set here directly instead of waiting for a page change.
			lblPageTitle.Text = viewPagerAdapter.Steps[0].Title;
		
			// The array order must match the page positions, because OnPageSelected indexes it by
			// position, and its length must stay at three to match Steps and the range used there.
			fontButtonPager = new FontButton[]{
				FindViewById<FontButton>(Resource.Id.btnPage1),
				FindViewById<FontButton>(Resource.Id.btnPage2),
				FindViewById<FontButton>(Resource.Id.btnPage3)
			};

		}

		public void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels)
		{
		}

		public void OnPageScrollStateChanged(int state)
		{
		}

		public void OnPageSelected(int position)
		{
			lblPageTitle.Text = viewPagerAdapter.Steps[position].Title;
			// Example: with position 1, button 1 gets the dark colour and "{fas-circle}", while
			// buttons 0 and 2 get the grey colour and "{far-circle}". The indicators' starting
			// look comes from the layout, because OnCreate does not set it.
			Enumerable.Range(0, 3).ToList().ForEach(i =>
			{
				fontButtonPager[i].SetTextColor(position == i ? primaryDarkColor : lighGrayTextColor);
				fontButtonPager[i].Text = position == i ? "{fas-circle}" : "{far-circle}";
			});

		}
	}
}
