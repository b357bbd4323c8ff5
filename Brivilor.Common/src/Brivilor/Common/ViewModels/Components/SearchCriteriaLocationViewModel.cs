/*
 * Drives the search location picker, whose list always starts with a use-my-location entry, then
 * the user's saved addresses, then place autocomplete results for the typed input. Typing is
 * debounced and queried in the background, and each rebuild passes the whole list to
 * UpdateItemsWith. Initialize restores the last confirmed choice from preferences. Picking the
 * location entry runs the geolocation permission flow. RegisterUserSelection saves the chosen
 * place and its coordinates for the next search.
 */
using Brivilor.Common.Models;
using Brivilor.Common.Models.Brivilor;
using Brivilor.Common.Services.GlobalApi;
using Brivilor.Core;
using Brivilor.Core.Helpers;
using Brivilor.Core.Services;
using Brivilor.Core.ViewModels.List;
using Newtonsoft.Json;
using TaskHelper = Brivilor.Core.Helpers.TaskHelper;

namespace Brivilor.Common.ViewModels.Components;

public class SearchCriteriaLocationViewModel : SelectableListOnInput<LocationResult>
{
    public const string UserGeolocPlaceId = "UserGeolocPlaceId";
    public UserAddressesViewModel UserAddressesViewModel { get; }
    /// <summary>
    /// Fixed entry for the device location, recognised by its PlaceId UserGeolocPlaceId. Its
    /// localized label is also compared with Input so typing it does not query the API.
    /// </summary>
    private readonly AutoCompleteResult userGeolocResult;

    private readonly IPermissionsService _permissionService;
    private readonly IRefitAddressService _refitAddressService;

    public SearchCriteriaLocationViewModel(IPermissionsService permissionService,
        IRefitAddressService refitAddressService,
        UserAddressesViewModel userAddressesViewModel)
    {
        _permissionService = permissionService;
        _refitAddressService = refitAddressService;
        UserAddressesViewModel = userAddressesViewModel;
        // When saved addresses change, the list is rebuilt with the current search results kept,
        // so addresses refresh without a new query.
        UserAddressesViewModel.Items.CollectionChanged += (s, e) =>
        {
            Rebuild(this.Items.Where(p => p.Model.ResultType == LocationResultType.Search)
                .Select(p => p.Model.Result)
                .ToArray());
        };

        userGeolocResult = new AutoCompleteResult()
        {
            PlaceId = SearchCriteriaLocationViewModel.UserGeolocPlaceId,
            StructuredResult = App.Current.TranslationService.Localize("LocationSelector.UseLocation.Label"),
        };
    }

    private Debouncer _debouncer = new Debouncer();

    /// <summary>
    /// While true, OnUpdateInput ignores changes, so an Input set from code starts no autocomplete
    /// query.
    /// </summary>
    public bool SkipUpdateFromInput { get; set; }

    public async Task Initialize()
    {
        try
        {
            SelectableItem<LocationResult> selectedItem = null;
            // Both flags are cleared on success and again in the catch block, so an exception
            // cannot leave input updates suppressed.
            SkipUpdateFromInput = true;
            IgnoreSelectionChangeEvent = true;
            await UserAddressesViewModel.Initialize();
            // With no search results, the list holds the location entry followed by the saved
            // addresses.
            Rebuild();

            // The last choice saved by RegisterUserSelection is matched by PlaceId when it has
            // one. Otherwise it is matched by its displayed text, as for a saved address that has
            // no PlaceId.
            var lastResult = App.Current.PreferencesManager.GetValue<string>("SearchLocationAddress", string.Empty);
            if (!string.IsNullOrEmpty(lastResult))
            {
                var val = JsonConvert.DeserializeObject<AutoCompleteResult>(lastResult);
                if (val != null)
                {
                    if (!string.IsNullOrEmpty(val.PlaceId))
                    {
                        selectedItem = Items.FirstOrDefault(p => p.Model.Result.PlaceId == val.PlaceId);
                    }
                    else
                    {
                        selectedItem = Items.FirstOrDefault(p => p.Model.Result.StructuredResult == val.StructuredResult);
                    }

                    // A stored choice that is not in the list is appended as a search item, so it
                    // can still be shown as selected.
                    if (selectedItem == null)
                    {
                        selectedItem = new SelectableItem<LocationResult>()
                        {
                            Model = new LocationResult()
                            {
                                ResultType = LocationResultType.Search,
                                Result = val
                            }
                        };
                        Items.Add(selectedItem);
                    }
                }
            }

            // Without a stored choice, the location entry at index 0 is preselected only if
            // location was authorised earlier; otherwise nothing is selected and Input becomes
            // null.
            if (selectedItem == null && App.Current.PreferencesManager.GetValue<bool>("UserAuthorizeLocalization", false))
            {
                selectedItem = Items[0];
            }

            SelectedItem = selectedItem?.Model;
            Input = selectedItem?.Model?.Result?.StructuredResult;

            SkipUpdateFromInput = false;
            IgnoreSelectionChangeEvent = false;
        }
        catch (Exception e)
        {
            App.Current.LogError(e, e.Message);
            SkipUpdateFromInput = false;
            IgnoreSelectionChangeEvent = false;
        }
    }

    /// <summary>
    /// Builds the list in fixed order: location entry, saved addresses formatted with ", ", then
    /// search results. A null searchResult drops all search items.
    /// </summary>
    private void Rebuild(IEnumerable<AutoCompleteResult> searchResult = null)
    {
        List<LocationResult> result = new List<LocationResult>();
        result.Add(new LocationResult() { ResultType = LocationResultType.Gps, Result = userGeolocResult });
        if (UserAddressesViewModel?.Items != null)
        {
            result.AddRange(UserAddressesViewModel.Items.Select(p => new LocationResult<Address>()
            {
                ResultType = LocationResultType.UserAddress,
                Result = new AutoCompleteResult() { StructuredResult = p.FormatAddress(", ") },
                DataItem = p
            }));
        }

        if (searchResult != null)
        {
            result.AddRange(searchResult.Select(p => new LocationResult()
            {
                ResultType = LocationResultType.Search, Result = p
            }));
        }

        UpdateItemsWith(result);
    }


    /// <summary>
    /// Each change goes through the debouncer with a 1000 ms delay before DoOnUpdateInput runs in
    /// the background. The method itself returns a completed task at once.
    /// </summary>
    protected override Task OnUpdateInput()
    {
        if (!SkipUpdateFromInput)
        {
            _debouncer.Debounce(() =>
            {
                TaskHelper.RunInBackground(async () => { await DoOnUpdateInput(); });
            }, 1000);
        }

        return Task.CompletedTask;
    }

    private async Task DoOnUpdateInput()
    {
        IEnumerable<AutoCompleteResult> result = null;
        // Empty input, or input equal to the location label ignoring case, skips the API, and so
        // does a failed call. Either way the list falls back to the location entry and saved
        // addresses.
        if (!string.IsNullOrEmpty(Input) &&
            !string.Equals(Input, userGeolocResult.StructuredResult, StringComparison.InvariantCultureIgnoreCase))
        {
            var apiResult = await _refitAddressService.AutoCompletePlaces(Input);

            if (apiResult?.IsSuccessStatusCode == true)
            {
                result = apiResult.Content;
            }
        }

        Rebuild(result);
    }


    protected override bool ItemComparer(LocationResult item1, LocationResult item2)
    {
        // Items where either side has a PlaceId match only on equal PlaceIds. Saved addresses
        // match on Id, and two missing Ids count as equal. For example, Id 5 against Id 5 matches,
        // but Id 5 against no Id does not.
        if (!string.IsNullOrEmpty(item1?.Result?.PlaceId) || !string.IsNullOrEmpty(item2?.Result?.PlaceId))
        {
            return item1?.Result?.PlaceId == item2?.Result?.PlaceId;
        }

        if (item1 is LocationResult<Address> || item2 is LocationResult<Address>)
        {
            var address1 = item1 as LocationResult<Address>;
            var address2 = item2 as LocationResult<Address>;

            var id1 = address1?.DataItem?.Id;
            var id2 = address2?.DataItem?.Id;
            if ((id1 == null) != (id2 == null))
            {
                return false;
            }

            if (id1 == null)
            {
                return true;
            }

            return id1.GetValueOrDefault() == id2.GetValueOrDefault();
        }

        // Remaining items match only when they are the same instance.
        return item1 == item2;
    }

    /// <summary>
    /// Remembers the last permission answer inside this view model; once it is true, selecting the
    /// location entry does nothing more.
    /// </summary>
    private bool? UserAuthorizedLocation { get; set; }

    protected override void OnSelectedItem()
    {
        // Only selecting the location entry starts the permission flow.
        if (SelectedItem?.Result.PlaceId != UserGeolocPlaceId)
            return;

        // if user has already accepted, we don't ask again by default
        if (UserAuthorizedLocation != null && UserAuthorizedLocation.Value)
            return;

        // only ask if rejected
        App.Current.PreferencesManager.RemoveValue("UserAuthorizeLocalization");
        // The stored flag was removed just before this read, so the check falls to the device
        // permission rather than an earlier stored answer.
        UserAuthorizedLocation =
            App.Current.PreferencesManager.GetValue<bool>("UserAuthorizeLocalization", false);
        if (!UserAuthorizedLocation.Value)
        {
            UserAuthorizedLocation = _permissionService.IsPermissionGranted(EnumPermissions.Geolocation);
            // The answer is stored so Initialize can preselect the location entry next time, and a
            // grant resets the denied counter.
            App.Current.PreferencesManager.SetValue("UserAuthorizeLocalization",
                UserAuthorizedLocation.Value ? true : false);
            if (UserAuthorizedLocation.Value)
            {
                // reset rejected count to restart
                App.Current.PreferencesManager.SetValue(
                    "UserAuthorizeLocalizationValidationDeniedCount", 0);
            }
            else
            {
                // When permission is missing the user is asked. A grant calls
                // OnSelectedItemChanged again, and a refusal raises RequestGeolocationRejected for
                // the view.
                _permissionService.RequestUserPermission(EnumPermissions.Geolocation, (granted) =>
                {
                    if (granted)
                    {
                        this.OnSelectedItemChanged();
                    }
                    else
                    {
                        OnRequestGeolocationRejected();
                    }
                });
            }
        }
    }

    public event EventHandler RequestGeolocationRejected;

    protected virtual void OnRequestGeolocationRejected()
    {
        RequestGeolocationRejected?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Saves the selection for the next search. A place gets its coordinates from the address API,
    /// and a saved address uses its stored latitude and longitude. The location entry, or an
    /// address without coordinates, stores an empty SearchLocation and leaves SearchLocationAddress
    /// unchanged.
    /// </summary>
    public async Task RegisterUserSelection()
    {
        // save next choice
        try
        {
            string gpsPosition = string.Empty;
            if (!string.IsNullOrEmpty(SelectedItem?.Result?.PlaceId) &&
                SelectedItem.Result.PlaceId != SearchCriteriaLocationViewModel.UserGeolocPlaceId)
            {
                // If this call throws, the error is logged and neither preference is written.
                var position = await _refitAddressService.GetPlacePosition(SelectedItem.Result.PlaceId);
                gpsPosition = JsonConvert.SerializeObject(position.Content);
                App.Current.PreferencesManager.SetValue("SearchLocationAddress",
                    JsonConvert.SerializeObject(SelectedItem.Result));
            }
            else if (SelectedItem is LocationResult<Address> address
                     && address?.DataItem?.Latitude_Localisation != null && address.DataItem.Longitude_Localisation != null
               )
            {
                gpsPosition = JsonConvert.SerializeObject(new GpsPosition()
                {
                    Latitude = address.DataItem.Latitude_Localisation.Value,
                    Longitude = address.DataItem.Longitude_Localisation.Value
                });
                App.Current.PreferencesManager.SetValue("SearchLocationAddress",
                    JsonConvert.SerializeObject(SelectedItem.Result));
            }

            // Reached by every path that does not throw, so it always overwrites the previous
            // coordinates, even with an empty string.
            App.Current.PreferencesManager.SetValue("SearchLocation", gpsPosition);
        }
        catch (Exception e)
        {
            App.Current.LogError(e, "Search Err");
        }
    }
}
