/*
 * Loads a user's favorite partner entities and maps them to search results, switches an entity's
 * favorite state, and loads a family profile filled with category objects and favorite addresses.
 * It also adds and deletes favorite addresses through several Refit API clients. Address lists are
 * cached under "USER_ADDRESSES" with the user id as discriminant, and add and delete invalidate
 * that entry using the current app user's id. Every public method takes an optional TimeSpan,
 * where the default value means the calls get no timeout.
 */
using Brivilor.Common.Helpers;
using Brivilor.Common.Models;
using Brivilor.Common.Models.Brivilor;
using Brivilor.Common.Models.Brivilor.Enum;
using Brivilor.Common.Services.Cache;
using Brivilor.Core;
using Brivilor.Core.Helpers;
using Brivilor.Core.Services.Http;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Brivilor.Common.Services.GlobalApi;

/// <summary>
/// Service for retrieving and mapping user profile data.
/// Supports caching and mapping between API models and internal models.
/// </summary>
public class ProfileService
{
    private readonly IRefitEntiteService _refitEntite;
    private readonly IRefitProfileService _refitProfile;
    private readonly IRefitCategoriesService _refitCategorie;
    private readonly IRefitAddressService _refitAddress;

    /// <summary>
    /// Exposes the profile client so callers can reach endpoints this class does not wrap.
    /// </summary>
    public IRefitProfileService RefitProfileService
    {
        get { return _refitProfile; }
    }

    public ProfileService(IRefitEntiteService refitEntite, IRefitProfileService refitProfile, IRefitCategoriesService refitCategorie, IRefitAddressService refitAddress)
    {
        _refitEntite = refitEntite;
        _refitProfile = refitProfile;
        _refitCategorie = refitCategorie;
        _refitAddress = refitAddress;

    }
    /// <summary>
    /// Returns a failed ApiRequest with a French message when no favorites are stored, or when the
    /// entity lookup fails or returns an empty list; otherwise it wraps the mapped results as a
    /// success.
    /// </summary>
    public async Task<ApiRequest<List<SearchResult>>> GetEntiteFavorite(TimeSpan timeoutDelay = default)
    {
        ApiRequest<List<SearchResult>>? lstResult = null;
        // A default (zero) TimeSpan yields a token that never cancels; any other value yields a
        // token that cancels after that delay.
        var CancellationTokenSource = timeoutDelay != default ? new CancellationTokenSource(timeoutDelay).Token : new CancellationToken();
        var lstFav = await Brivilor.Common.Helpers.FavoritesHelper.GetFavorites();

        if (lstFav != null && lstFav.Count() > 0)
        {
            //Récupérer toutes les entites mappé en searchresult
            var apiReq = new ApiRequest<List<Entite>>((await _refitEntite.GetListEntite(lstFav.ToList(), false, false, CancellationTokenSource)),null);
            // An empty list is treated like a failed call, so callers get the "no partner" message
            // in both cases.
            if (apiReq.IsSuccessStatusCode && apiReq.Content.Count > 0)
            {
                lstResult = new ApiRequest<List<SearchResult>>(MapListEntiteToSearchResult(apiReq.Content), true);
            }
            else
            {
                lstResult = new ApiRequest<List<SearchResult>>("Pas de partenaire trouvé", false);
            }
        }
        else
        {
            lstResult = new ApiRequest<List<SearchResult>>("Pas de favori enregistré", false);
        }
        return lstResult;

    }
    /// <summary>
    /// For each entity, picks its first Contact address and first Logo media, or null if there is
    /// none, and marks every result as Favorite because the input comes from the favorites list.
    /// </summary>
    private List<SearchResult> MapListEntiteToSearchResult(List<Entite> LstEntite)
    {
        var lstSearchResult = new List<SearchResult>();
        foreach(var entite in LstEntite)
        {
            var searchRslt = new SearchResult();
            searchRslt.Entite = entite;
            searchRslt.Address = entite.Address != null ? entite.Address.Where(x => x.TypeAddress == AddressTypeEnum.Contact).FirstOrDefault() : null;
            searchRslt.Logo = entite.Media != null ? entite.Media.Where(x => x.TypeMedia == MediaImageTypeEnum.Logo).FirstOrDefault() : null;
            searchRslt.Categories = new List<Categorie>();
            if (entite?.Activities != null)
            {
                    // Only the first category of each activity is kept, so activities with
                    // categories [A, B] and [C] give [A, C], and an activity with an empty list
                    // adds a null entry.
                    foreach (var r in entite?.Activities)
                    {
                    if(r.Categories != null)
                        searchRslt.Categories.Add(r.Categories.FirstOrDefault());
                    }
            }
            searchRslt.Favorite = true;
            lstSearchResult.Add(searchRslt);
        }
        return lstSearchResult;
    }
    /// <summary>
    /// With no explicit state, the current flag is flipped, so a model with Favorite true sends
    /// false; the model and the favorites-changed event change only when the server reports
    /// success.
    /// </summary>
    public async Task<bool> ToggleFavorite(SearchResult model, bool? state = default)
    {
        state ??= !model.Favorite;
        bool success = await _refitProfile.SetFavoriteState(model.Entite.Id.ToString(), (bool)state);

        if (success)
        {
            model.Favorite = (bool)state;
            await FavoritesService.RaiseFavoritesChanged();
        }

        return success;
    }
    /// <summary>
    /// Returns null unless the call succeeds and FamilyId is set; otherwise it returns the API
    /// profile with Categories and Address filled in.
    /// </summary>
    public async Task<UserProfil?> GetProfilUser(Guid profilId, TimeSpan timeoutDelay = default)
    {
        UserProfil profil = null;
        var CancellationTokenSource = timeoutDelay != default ? new CancellationTokenSource(timeoutDelay).Token : new CancellationToken();
        var oProfil = await _refitProfile.GetFamilyProfiles(profilId, CancellationTokenSource);
        //A la récupération du profil utilisateur, je récupéère également toutes les catégories de brivilor et je remplie le model favoriteCategory pour avoir une liste complete
        if (oProfil.IsSuccessStatusCode && oProfil.Content?.FamilyId != null)
        {
            profil = oProfil.Content;
            var categories = await CategoryHelper.GetAllCategories();
            profil.Categories = new List<Categorie>();
            // Categories follow the order of FavoriteCategories; an id with no match in the full
            // category list adds a null entry.
            foreach( var cat in profil.FavoriteCategories)
            {
                profil.Categories.Add(categories.FirstOrDefault(x => x.Id == cat.categoryId));
            }
            //Get liste des adresses
            var lstAddress = await GetFavoriteAddress(profilId, false, timeoutDelay);
            // The address call above passes useCache false, so it forces a fresh load, and a
            // non-null list replaces profil.Address.
            if(lstAddress != null)
                profil.Address = lstAddress?.ToList();
        }
        return profil;
    }

    // ---------------------------------------------------------------------
    // ---------------------   Gestion des Addresses  ----------------------
    // ---------------------------------------------------------------------

    /// <summary>
    /// Récupère la liste des adresses favorites d’un profil, avec cache éventuel.
    /// </summary>
    public async Task<IList<Address>> GetFavoriteAddress(Guid idUser, bool useCache, TimeSpan timeoutDelay = default)
    {
        // Each user has their own cache entry through the discriminant, and forceLoad is set when
        // useCache is false. Cancellation and errors are logged and give an empty list, so callers
        // cannot tell a failure from a user with no addresses.
        return await Cache.CacheServiceExtensions.GetValueAsync(
            "USER_ADDRESSES",
            async () =>
            {
                // The source is created only when a timeout is given and is disposed when the
                // loader returns; without one, CancellationToken.None is used.
                using var cts = timeoutDelay == default ? null : new CancellationTokenSource(timeoutDelay);
                try
                {
                    var token = cts?.Token ?? CancellationToken.None;
                    var apiRequest = await _refitProfile.GetFavoriteAddress(idUser, token).ConfigureAwait(false);

                    // Série de masques sûrs pour ne pas provoquer NRE
                    var content = apiRequest?.Content ?? new List<Address>();
                    return content;
                }
                catch (OperationCanceledException)
                {
                    App.Current.LogWarn($"[GetFavoriteAddress] Request cancelled for user {idUser}.");
                    return new List<Address>();
                }
                catch (Exception ex)
                {
                    App.Current.LogError(ex, $"[GetFavoriteAddress] Error fetching addresses for user {idUser}: {ex.Message}");
                    return new List<Address>();
                }
            },
            discriminant: idUser.ToString(),
            forceLoad: !useCache);
    }
    /// <summary>
    /// Ajoute une nouvelle addresse favorite pour le user passé en parametre.
    /// </summary>
    public async Task<bool> AddNewFavoriteAddress(Address address, TimeSpan timeoutDelay = default)
    {
        // The default TimeSpan gives a token that never cancels, as in the other methods.
        var cancellationTokenSource = timeoutDelay != default ? new CancellationTokenSource(timeoutDelay).Token : new CancellationToken();
        var isAdded = false;
        //Récupération des coordonnées de l'adresse
        var response = await _refitAddress.GetCoordinates(JsonConvert.SerializeObject(address), cancellationTokenSource);
        // No id in the response means no record is sent to the profile service, and the method
        // returns false.
        if (response.IsSuccessStatusCode && response.Content != null && response.Content.Id != null)
        {
            var addressInserted = response.Content;
            addressInserted.ProfileId = address.ProfileId;
            var resp = await _refitProfile.AddNewFavoriteAddress(addressInserted, cancellationTokenSource);
            if (resp.IsSuccessStatusCode)
            {
                isAdded = true;
                // The caller's address takes the saved id, so it can be edited or deleted later.
                address.Id = addressInserted.Id;
            }
        }

        // The cache is invalidated only on success, keyed by the signed-in app user's id; with no
        // signed-in user the discriminant is null.
        if (isAdded)
        {
            //Invalidation du cache
            await Cache.CacheServiceExtensions.InvalidateAsync("USER_ADDRESSES", App.Current.User?.Id.ToString(), true);
        }
        return isAdded;
    }
    /// <summary>
    /// Supprime une addresse favorite à partir des ids passés en paramètres.
    /// </summary>
    public async Task<bool> DeleteFavoriteAddress(Guid idAddress, Guid idUser, TimeSpan timeoutDelay = default)
    {
        var cancellationTokenSource = timeoutDelay != default ? new CancellationTokenSource(timeoutDelay).Token : new CancellationToken();
        // The idUser argument goes only to the API call; the cache invalidation below uses the app
        // user's id.
        var response = await _refitProfile.DeleteFavoriteAddress(idAddress,idUser, cancellationTokenSource);
        // A null response counts as failure, so the cache is left untouched.
        var success = response?.IsSuccessStatusCode ?? false;

        if (success)
        {
            //Invalidation du cache
            await Cache.CacheServiceExtensions.InvalidateAsync("USER_ADDRESSES", App.Current.User?.Id.ToString(), true);
        }
        return success;
    }


}
