/*
 * Location contract: check or request permission, then read a nullable position with a default
 * timeout of 5 * 1000, that is 5000.
 */
using Brivilor.Common.Models;
using System.Threading.Tasks;

namespace Brivilor.Common.Services
{
    public interface ILocationService
    {
        bool IsLocationPermissionGranted();

        void RequestLocationPermission(System.Action<bool> onComplete);

        Task<GpsPosition?> GetUserPosition(int timeout = 5 * 1000);
    }
}
