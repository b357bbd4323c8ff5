/*
 * Declares where a location came from: GPS, a user address, or a search.
 */
namespace Brivilor.Common.ViewModels.Components
{
    public enum LocationResultType
    {
        Gps,
        UserAddress,
        Search
    }
}
