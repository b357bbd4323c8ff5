/*
 * Lets an adapter choose how many grid spans each position occupies; with no adapter, every item
 * takes one span.
 */
using AndroidX.RecyclerView.Widget;

namespace Brivilor.Droid.Adapters
{
    public class GridFlowLayoutSpanSizeLookup
        : GridLayoutManager.SpanSizeLookup
    {
        private IGridFlowLayoutSpanAdapter adapter;

        public GridFlowLayoutSpanSizeLookup(IGridFlowLayoutSpanAdapter adapter)
        {
            this.adapter = adapter;
        }

        public override int GetSpanSize(int position)
        {
            return adapter?.GetSpanSize(position) ?? 1;
        }
    }
}
