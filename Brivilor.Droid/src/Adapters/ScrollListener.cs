/*
 * Forwards RecyclerView scroll-state changes to a delegate given at construction. The base handler
 * runs first, then the delegate, if it is not null, receives the list and its new state value.
 */
using System;
using Android.Gms.Maps;
using Android.Graphics;
using AndroidX.RecyclerView.Widget;

namespace Brivilor.Droid.Adapters
{
    public class ScrollListener : RecyclerView.OnScrollListener
    {
        Action<RecyclerView, int> scrollStateChanged;

        public ScrollListener(Action<RecyclerView, int> scrollStateChanged)
        {
            this.scrollStateChanged = scrollStateChanged;
        }

        public override void OnScrollStateChanged(RecyclerView recyclerView, int newState)
        {
            base.OnScrollStateChanged(recyclerView, newState);

            scrollStateChanged?.Invoke(recyclerView, newState);
        }
    }
}
