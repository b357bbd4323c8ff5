/*
 * Checks and requests Android location permission and reads the last known position. A request
 * stores the caller's callback and resolves it in one of three ways: at once, through a rationale
 * dialog, or later when the hosting activity passes the system result to
 * OnRequestPermissionsResult with code 321. Every outcome goes through OnAuthorizationChanged,
 * which re-checks fine location, records the answer in preferences and fires the stored callback
 * once.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using Android;
using Android.Content.PM;
using Android.Runtime;
using AndroidX.Core.App;
using AndroidX.Core.Content;
using Java.Lang;
using Microsoft.AppCenter.Analytics;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.ApplicationModel.Communication;
using Microsoft.Maui.Devices.Sensors;
using Brivilor.Common.Models;
using Brivilor.Common.Services;
using Brivilor.Core;
using Brivilor.Core.Services;
using Brivilor.Droid.Core.Extensions;
using Location = Android.Locations.Location;
using Permission = Android.Content.PM.Permission;

namespace Brivilor.Droid.Core.Services
{
    public class LocationService : ILocationService
    {

        /// <summary>
        /// Must match the code that the activity forwards to OnRequestPermissionsResult; any other
        /// code is ignored.
        /// </summary>
        public const int LocationRequestCode = 321;
        public Action<bool> OnAuthorizationChangedCallback { get; private set; }
        private readonly ITranslationService _translationService;

        public LocationService(ITranslationService translationService)
        {
            _translationService = translationService;
        }

        public bool IsLocationPermissionGranted()
        {

            return ContextCompat.CheckSelfPermission(
                       Android.App.Application.Context,
                       Manifest.Permission.AccessFineLocation) == Permission.Granted;
        }

        public void RequestLocationPermission(Action<bool> onComplete)
        {
            // A second request made before the first resolves replaces the earlier callback, which
            // then never fires.
            OnAuthorizationChangedCallback = onComplete;
            if (IsLocationPermissionGranted())
                OnAuthorizationChanged(true);
            else
            {
                var activity = DroidApp.Current.Activity;
                var permissions = new[] { Manifest.Permission.AccessCoarseLocation, Manifest.Permission.AccessFineLocation };
                var requestCode = LocationRequestCode;
                // True when the user has denied before without blocking further prompts, so an
                // explanation is shown before asking again.
                if (ActivityCompat.ShouldShowRequestPermissionRationale(activity, Manifest.Permission.AccessFineLocation))
                {
                    var title = _translationService.Localize("Geloc.Required.Title", null);
                    var message = _translationService.Localize("Geloc.Required.Message", null);
                    using var builder = new Android.App.AlertDialog.Builder(activity);
                    // The dialog cannot be dismissed, so the user must pick a button, and each
                    // button leads to a path that resolves the callback.
                    builder.SetCancelable(false);
                    builder.SetTitle(title);
                    builder.SetMessage(message);
                    builder.SetPositiveButton("Accepter", (sender, e) =>
                    {
                        ActivityCompat.RequestPermissions(Core.DroidApp.Current.Activity, permissions, requestCode);
                    });
                    builder.SetNegativeButton("Refuser", (sender, e) =>
                    {
                        // The denial path still re-checks the real grant state, which keeps the
                        // callback and the stored preference in step.
                        OnAuthorizationChanged(false);
                    });

                    using var dialog = builder.Create();
                    dialog.Show();
                }
                else
                {
                    // Finally request permissions with the list of permissions and Id.
                    ActivityCompat.RequestPermissions(activity, permissions, requestCode);
                }
            }
        }

        public async Task<GpsPosition> GetUserPosition(int timeout = 5000)
        {
            GpsPosition currentLocation = null;

            if (IsLocationPermissionGranted())
            {

                // Reads only the cached fix, so the result is null when the device has none, as
                // well as when permission is missing.
                var location = await Geolocation.Default.GetLastKnownLocationAsync();
                if (location != null)
                {
                    currentLocation = new GpsPosition() {Latitude = location.Latitude, Longitude = location.Longitude};
                }
            }

            return currentLocation;
            
        }

        private void CallOnAuthorizationChangedCallback(bool granted)
        {
            OnAuthorizationChangedCallback?.Invoke(granted);

            // Cleared after the call, so a later system result with no pending request invokes
            // nothing.
            OnAuthorizationChangedCallback = null;
        }

        private void OnAuthorizationChanged(bool granted)
        {
            // Decides from a fresh check of fine location; the granted argument is not read.
            if (IsLocationPermissionGranted())
            {
                App.Current.PreferencesManager.SetValue("UserAuthorizeLocalization", true);
                CallOnAuthorizationChangedCallback(true);
            }
            else
            {
                App.Current.PreferencesManager.SetValue("UserAuthorizeLocalization", false);
                // A denial is written to both preference stores, a grant only to
                // PreferencesManager.
                Microsoft.Maui.Storage.Preferences.Set("UserAuthorizeLocalization", false);
                CallOnAuthorizationChangedCallback(false);
            }

        }

        public void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
            if (requestCode == LocationRequestCode)
                OnAuthorizationChanged(IsLocationPermissionGranted());
        }
    }
}
