/*
 * Stack-style navigation contract: fragments are pushed with a title and one of three transition
 * animations, then popped in turn.
 */
using Android.OS;
using AndroidX.Fragment.App;
using System.Collections.Generic;

namespace Brivilor.Droid.Activities
{
    public enum NavigationAnimationType
    {
        RIGHT_TO_LEFT,
        BOTTOM_TO_TOP,
        FLIP
    }

    public interface INavigationController
    {
        IEnumerable<Fragment> FragmentStack { get; }

        /// <summary>
        /// Animation falls back to right-to-left when omitted.
        /// </summary>
        void PushFragment(Fragment newFragment, string title, NavigationAnimationType animation = NavigationAnimationType.RIGHT_TO_LEFT);

        void PopFragment();
    }
}
