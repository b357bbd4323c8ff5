/*
 * Supplies the walkthrough pages. Steps holds a layout resource and a title for each page, Count
 * follows its length, and GetItem reuses a fragment the manager already holds under the pager's
 * tag or else builds a FirstLaunchScreenFragment from that step's layout. The activity reads Steps
 * as well to set its toolbar title. The remaining overrides widen the base view match, limit what
 * DestroyItem removes, and skip null observers.
 */
using System.Collections.Generic;
using System;
using AndroidX.Fragment.App;
using Android.Views;
using Java.Lang;
using Android.Database;

namespace Brivilor.Droid.Activities
{
    public class FirstLaunchPagerAdapter : FragmentPagerAdapter
    {
        FragmentManager _fm;
        /// <summary>
        /// Indices are page positions. All three titles are identical, so the toolbar text stays
        /// the same across pages.
        /// </summary>
        public FirstLaunchScreenStep[] Steps { get; } =
        {
            new FirstLaunchScreenStep { ResourceId = Resource.Layout.first_launch_step1, Title = "Bienvenue !" },
            new FirstLaunchScreenStep { ResourceId = Resource.Layout.first_launch_step2, Title = "Bienvenue !" },
            new FirstLaunchScreenStep { ResourceId = Resource.Layout.first_launch_step3, Title = "Bienvenue !" }
        };

        public FirstLaunchPagerAdapter(FragmentManager fm) : base(fm)
        {
            _fm = fm;
        }

        public override AndroidX.Fragment.App.Fragment GetItem(int position)
        {
            AndroidX.Fragment.App.Fragment frag = null;
            if (_fm != null && _fm.Fragments != null)
            {
                // The tag follows FragmentPagerAdapter's "android:switcher:<container
                // id>:<position>" format, so a fragment the manager already has for that page is
                // returned instead of a new one.
                frag = _fm.FindFragmentByTag("android:switcher:" + Resource.Id.firstLaunchFragmentContainer + ":" + position);
            }

            // A position outside 0..Steps.Length-1 with no tagged fragment yields null.
            if (frag == null && position >= 0 && position < Steps.Length)
            {
                frag = new FirstLaunchScreenFragment(Steps[position].ResourceId);
            }

            return frag;
        }

        public override int Count => Steps.Length;

        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            return base.InstantiateItem(container, position);
        }

        public override bool IsViewFromObject(View view, Java.Lang.Object @object)
        {
            // A match is accepted from the base check, from the object being the view itself, or
            // from a fragment whose root view is the given view.
            return base.IsViewFromObject(view, @object) || view == @object || (@object is AndroidX.Fragment.App.Fragment && ((AndroidX.Fragment.App.Fragment)@object).View == view);
        }

        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object)
        {
            // A view object is removed from the container. A fragment is touched only when its
            // position is at or beyond Count, where it is removed from the manager's fragment list
            // inside a transaction; otherwise fragments stay in place.
            View viewToDestroy = @object as View;
            if (viewToDestroy == null && position >= Count)
            {
                if (@object is AndroidX.Fragment.App.Fragment frag)
                {
                    FragmentTransaction trans = _fm.BeginTransaction();
                    _fm.Fragments.Remove(frag);
                    trans.Commit();
                }
            }

            if (viewToDestroy != null)
            {
                container.RemoveView(viewToDestroy);
            }
        }

        public override void UnregisterDataSetObserver(DataSetObserver observer)
        {
            // A null observer is ignored instead of being passed to the base.
            if (observer != null)
            {
                base.UnregisterDataSetObserver(observer);
            }
        }
    }
}
