using System;
using AndroidX.Fragment.App;
using Brivilor.Droid.Core.UI;

namespace Brivilor.Droid.Core.Extensions.UI
{
    public static class FragmentContainerExtensions
    {
        /// <summary>
        /// ShowFragment with the initializer named as its callers name it: it runs when the
        /// fragment is created, as configureHandler does.
        /// </summary>
        public static T ShowFragment<T>(this IFragmentContainer container, bool animated, Action<T> initializeFragment) where T : Fragment, new()
        {
            return IFragmentContainerExtensions.ShowFragment<T>(container, animated, configureHandler: initializeFragment);
        }
    }
}
