/*
 * Adds or removes an entity from the profile's favorites and reduces the outcome to a bool: true
 * only for a success status, false for a null response or any logged exception.
 */
using Brivilor.Core;

namespace Brivilor.Common.Services.GlobalApi;

public static class ServicesExtensions
{
    public static async Task<bool> SetFavoriteState(this IRefitProfileService service, string entiteId, bool state)
    {
        try
        {
            var rslt = state
                ? await service.AddNewFavoriteAsso(entiteId)
                : await service.DeleteFavoriteAsso(entiteId);

            return rslt?.IsSuccessStatusCode == true;
        }
        catch (Exception e)
        {
            App.Current.LogError(e);
        }

        return false;
    }
}
