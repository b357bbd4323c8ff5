/*
 * One contract tracks whether a view has appeared and is visible, with appear and disappear
 * callbacks; another toggles a loader view.
 */
using Android.Graphics;
using Android.Widget;

namespace Brivilor.Droid.Core.UI
{
    public interface IViewContainer
    {
        bool HasAppeared { get; }

        bool IsViewVisible { get; }

        void OnViewDidAppeared();

        void OnViewDidDisappeared();
    }

    public interface ILoaderController
    {
        bool ShouldShowLoader { get; set; }

        Android.Views.View LoaderView { get; }
    }
}
