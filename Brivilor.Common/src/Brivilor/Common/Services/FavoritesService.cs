/*
 * Broadcasts a favorites change by awaiting the helper's own notification first, then resolving
 * the registered FavoritesService and raising its event with a null sender.
 */
using Microsoft.Extensions.DependencyInjection;
using Brivilor.Common.Helpers;
using Brivilor.Common.Models.Brivilor;
using Brivilor.Core;
using Brivilor.Core.Helpers;

namespace Brivilor.Common.Services;

public class FavoritesService
{
    public event EventHandler FavoritesChanged;

    protected virtual void OnFavoritesChanged()
    {
        FavoritesChanged?.Invoke(null, EventArgs.Empty);
    }

    public static async Task RaiseFavoritesChanged()
    {
        await FavoritesHelper.OnFavoritesChanged();
        (App.Current.ServiceProvider.GetRequiredService<FavoritesService>()).OnFavoritesChanged();
    }
}
