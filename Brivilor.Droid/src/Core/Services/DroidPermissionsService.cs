/*
 * Maps the shared permission enum to platform checks. Only Geolocation is handled, and both the
 * check and the request go through the location service.
 */
using System;
using Brivilor.Common.Services;
using Brivilor.Core.Services;

namespace Brivilor.Droid.Core.Services;





public class DroidPermissionsService : IPermissionsService
{
    private readonly ILocationService _locationService;
    private readonly ITranslationService _translationService;

    public DroidPermissionsService(ILocationService locationService, ITranslationService translationService)
    {
        _locationService = locationService;
        _translationService = translationService;
    }

    public bool IsPermissionGranted(EnumPermissions permission)
    {
        switch (permission)
        {
            case EnumPermissions.Geolocation:
                return _locationService.IsLocationPermissionGranted();
            default:
                // Any permission without a case reads as not granted.
                return false;
        }
    }

    public void RequestUserPermission(EnumPermissions permission, Action<bool> onComplete)
    {
        // For an unhandled permission, nothing is requested and onComplete is never called.
        switch (permission)
        {
            case EnumPermissions.Geolocation:
                _locationService.RequestLocationPermission(onComplete);
                break;
        }
    }
}
