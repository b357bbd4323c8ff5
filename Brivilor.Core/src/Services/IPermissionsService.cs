/*
 * Lets callers check or request geolocation and notification permissions; a request reports
 * whether it was granted through a callback.
 */
using System;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Devices.Sensors;

namespace Brivilor.Core.Services {
    public enum EnumPermissions { 
        Geolocation,
        Notification    
    }

    public interface IPermissionsService {
        public bool IsPermissionGranted(EnumPermissions permission);
        public void RequestUserPermission(EnumPermissions permission, Action<bool> onComplete);
    }
}
