/*
 * A GridLayoutManager that refuses vertical scrolling, so the list lays out its rows without
 * scrolling them itself; each constructor only passes through, including the JNI handle one used
 * when wrapping an existing Java object.
 */
using Android.Content;
using Android.Util;
using AndroidX.RecyclerView.Widget;
using System;

namespace Brivilor.Droid.Adapters
{
  public class GridFlowLayoutManager
        : GridLayoutManager
    {
        public GridFlowLayoutManager(Context context, int spanCount)
            : base(context, spanCount)
        {
        }

        public GridFlowLayoutManager(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
            : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        public GridFlowLayoutManager(Context context, int spanCount, int orientation, bool reverseLayout)
            : base(context, spanCount, orientation, reverseLayout)
        {
        }

        protected GridFlowLayoutManager(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public override bool CanScrollVertically()
        {
            return false;
        }
    }
}
