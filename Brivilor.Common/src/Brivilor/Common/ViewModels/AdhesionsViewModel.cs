/*
 * Loads one user's memberships through AdherentService and shows a cached copy first, then
 * refreshes it from the server. Initialize either uses the cached array or, when the cache loader
 * runs, calls Reload, which fetches the list, sorts it, writes it to the cache and puts it into
 * Items. DeleteAdhesion deletes an entry on the server, then drops it from Items and from the
 * cache.
 */
using Microsoft.Extensions.DependencyInjection;
using Brivilor.Common.Models.Brivilor;
using Brivilor.Common.Services.Cache;
using Brivilor.Common.Services.GlobalApi;
using Brivilor.Core;
using Brivilor.Core.Helpers;
using Brivilor.Core.Models;

namespace Brivilor.Common.ViewModels;

/// <summary>
/// Shows the memberships of one user, with the current user as the default, sorted by partner name
/// and kept under a "GET_ADHESIONS" cache key specific to that user.
/// </summary>
public class AdhesionsViewModel
{
    private AdherentService _adherentService;

    public Guid? UserId { get; set; }

    public RangeObservableCollection<Adhesion> Items { get; } = new RangeObservableCollection<Adhesion>();

    public AdhesionsViewModel(AdherentService adherentService)
    {
        _adherentService = adherentService;
    }

    private string GetCacheKey()
    {
        return "GET_ADHESIONS_" + (UserId ?? App.Current.User.Id);
    }

    public async Task Initialize()
    {
        // Only the loader below sets this to false. If it stays true, Items was filled from the
        // cache and still needs a background refresh.
        bool fromCache = true;
        Adhesion[]? selectionnedAdhesions = await CacheServiceExtensions.GetValueAsync<Adhesion[]>(GetCacheKey(), async () =>
        {
            fromCache = false;
            await Reload();
            // The loader hands back whatever Reload just put into Items, so that array is both
            // cached and returned here.
            return Items.ToArray();
        });

        if (selectionnedAdhesions != null)
        {
            Items.SetItems(selectionnedAdhesions);
        }

        if (fromCache)
        {
            // This is not awaited, so Initialize returns while the cached list is on screen, and
            // Reload replaces it when the server answers.
            TaskHelper.RunInBackground(async () =>
            {
                await Reload();
            });
        }        
    }

    public async Task Reload()
    {
        try
        {
            // A null UserId falls back to the signed-in user. The cache key includes that user,
            // so each user's list is cached separately.
            var response = await _adherentService.GetAdhesion((UserId != null ? (Guid)UserId : App.Current.User.Id));
            // A null response or null content gives null here rather than an empty array.
            Adhesion[]? selectionnedAdhesions = response?.Content?.OrderBy(p => p.Partenaire.Name).ToArray();

            await App.Current.ServiceProvider.GetRequiredService<ICacheService>().SetValueAsync(GetCacheKey(), selectionnedAdhesions);
            Items.SetItems(selectionnedAdhesions);
        }
        catch (Exception ex)
        {
            App.Current.LogError(ex);
        }
    }

    public async Task<bool> DeleteAdhesion(Guid idAdhesion)
    {
        try
        {
            var response = await _adherentService.DeleteAdhesion(idAdhesion);
            // A null response counts as a failure.
            bool success = response?.IsSuccessStatusCode ?? false;

            if (success)
            {
                var existant = Items.FirstOrDefault(p => p.Id == idAdhesion);
                if (existant != null)
                {
                    Items.Remove(existant);
                }

                // The cache is cleared only after a successful delete, so the next Initialize
                // fetches from the server instead of bringing the deleted entry back.
                await CacheServiceExtensions.InvalidateAsync(GetCacheKey());
            }

            return success;
        }
        catch (Exception ex)
        {
            App.Current.LogError(ex);
        }

        // This line is reached only when the delete throws. The exception is logged and not
        // rethrown.
        return false;
    }



}
