/*
 * FrameLayout that inflates the native_loader layout in every constructor and adds it as a child.
 * The loading overlay can therefore be declared in XML or created in code with the same content.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;

namespace Brivilor.Droid.Core.UI.Controls
{
    public class LoaderView : FrameLayout
    {
        public LoaderView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            InitView();    
        }

        public LoaderView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            InitView();
        }

        public LoaderView(Context context) : base(context)
        {
            InitView();
        }

        private void InitView()
        {
            var view = Inflate(Context, Resource.Layout.native_loader, null);
            AddView(view);
        }
    }
}
