/*
 * Lets an adapter report how many grid spans each position occupies.
 */
namespace Brivilor.Droid.Adapters
{
    public interface IGridFlowLayoutSpanAdapter
    {
        int GetSpanSize(int position);
    }
}
