using Brivilor.Common.Services.GlobalApi;

namespace Brivilor.Common.Helpers;

/// <summary>
/// Ids of the signed-in user's favourite structures, kept until they change or the user does.
/// </summary>
public static class FavoritesHelper
{
    private static List<Guid>? _favorites;
    private static Guid? _userId;

    /// <summary>
    /// Empty when nobody is signed in; on a failed request the last list read (null if none).
    /// </summary>
    public static async Task<List<Guid>?> GetFavorites(bool force = false)
    {
        if (!App.Current.IsAuthenticated)
            return new List<Guid>();

        var userId = App.Current.User?.Id;
        if (_favorites != null && !force && _userId == userId)
            return _favorites;

        var response = await App.Current.ServiceProvider.GetRequiredService<IRefitProfileService>().GetFavorite();
        if (response.IsSuccessStatusCode && response.Content != null)
        {
            _favorites = response.Content;
            _userId = userId;
        }
        return _favorites;
    }

    /// <summary>
    /// Reads the favourites again after one was added or removed.
    /// </summary>
    public static async Task OnFavoritesChanged()
    {
        await GetFavorites(force: true);
    }
}
