/*
 * Adapter that feeds a list of strings to a spinner. It inflates ResourceId for each row and
 * writes the string into the row's spinner_label TextView. GetDataItemForItem maps a selected Java
 * object back to its string.
 */
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System.Collections.Generic;

namespace Brivilor.Droid.Core.UI.Adapters
{
    public class SpinnerAdapter : BaseAdapter, ISpinnerAdapter
    {
        public IList<string> Items { get; set; }
        public Context Context { get; set; }
        public int ResourceId { get; set; }

        public override int Count => Items.Count;

        public SpinnerAdapter(IList<string> items, Context context, int resourceId)
        {
            // A null list becomes an empty one, so Count returns 0 instead of throwing.
            Items = items ?? new List<string>();
            Context = context;
            ResourceId = resourceId;
        }

        /// <summary>
        /// The string is converted to a Java string object; the row id is simply the position.
        /// </summary>
        public override Java.Lang.Object GetItem(int position) => (Java.Lang.Object)Items[position];
        public override long GetItemId(int position) => position;
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            if (convertView == null)
            {
                // Recycled rows are reused. Only a null convertView inflates a new row, and that
                // row is not attached to the parent.
                convertView = LayoutInflater.FromContext(Context).Inflate(ResourceId, parent, false);
            }

            var label = convertView.FindViewById<TextView>(Resource.Id.spinner_label);
            if (label != null)
            {
                label.Text = Items[position];
            }

            return convertView;
        }

        public virtual object GetDataItemForItem(Java.Lang.Object obj)
        {
            if (obj != null)
            {
                foreach (var item in Items)
                {
                    // Each string is converted to a Java object and compared with Java equality,
                    // so the first string with the same text is returned; no match gives null.
                    if (obj.Equals((Java.Lang.Object)item))
                    {
                        return item;
                    }
                }
            }

            return null;
        }

        protected override void Dispose(bool disposing)
        {
            Items = null;
            Context = null;

            base.Dispose(disposing);
        }
    }
}
