using Brivilor.Common.Models;
using Brivilor.Common.Services.GlobalApi;
using Brivilor.Core.Bindable;

namespace Brivilor.Common.ViewModels;

/// <summary>
/// Travel time and distance between two positions, one result per transport mode.
/// </summary>
public class SearchItinaryViewModel : BaseViewModel
{
    private readonly IRefitAddressService _addressService;

    public SearchItinaryViewModel(IRefitAddressService addressService)
    {
        _addressService = addressService;
    }

    /// <summary>
    /// Empty when the server gives no answer.
    /// </summary>
    public async Task<IEnumerable<DistanceResult>> GetItinary(GpsPosition from, GpsPosition to)
    {
        try
        {
            var response = await _addressService.GetDistances(from.Latitude, from.Longitude, to.Latitude, to.Longitude);
            if (response.IsSuccessStatusCode && response.Content != null)
                return response.Content;
        }
        catch (Exception ex)
        {
            App.Current.LogError(ex);
        }
        return Array.Empty<DistanceResult>();
    }
}
