/*
 * Wraps the Refit clients for adherents, entities and profiles, and turns an optional timeout into
 * a cancellation token for each call. GetAdhesion loads a user's adhesions, then fills each one
 * with its partner entity and family profile using one batched entity request and one profile
 * request. GetAdherentByCode does the same for a single adherent's entity. The other methods pass
 * their call straight to the adherent client.
 */
using Brivilor.Common.Models.Brivilor;
using Brivilor.Common.Services.GlobalApi;
using Brivilor.Core.Services.Http;
using Refit;

namespace Brivilor.Common.Services.GlobalApi;

public class AdherentService
{
    private readonly IRefitEntiteService _refitEntite;
    private readonly IRefitAdherentService _refitAdherent;
    private readonly IRefitProfileService _profileService;

    public AdherentService(IRefitEntiteService refitEntite,
        IRefitAdherentService refitAdherent,
        IRefitProfileService profileService)
    {
        _refitEntite = refitEntite;
        _refitAdherent = refitAdherent;
        _profileService = profileService;
    }

    public async Task<ApiRequest<List<Adhesion>>> GetAdhesion(Guid IdUser, TimeSpan timeoutDelay = new TimeSpan())
    {
        // A zero TimeSpan, which is the default, gives the default token, so nothing is cancelled.
        // Any other value cancels after that delay. The same token also limits the entity request
        // below.
        CancellationToken cancellationToken = timeoutDelay != new TimeSpan()
                                              ? new CancellationTokenSource(timeoutDelay).Token
                                              : default;

        var adhesion = new ApiRequest<List<Adhesion>>(await this._refitAdherent.GetAdhesionByUserId(IdUser, cancellationToken), null);
        // Enrichment runs only for a successful, non-empty result. Otherwise the response is
        // returned as fetched.
        if (adhesion.IsSuccessStatusCode && adhesion.Content.Count > 0)
        {
            List<Adhesion> lstAdhesion = adhesion.Content;
            List<Guid> lstIdEntite = new List<Guid>();
            List<Guid> lstIdProflils = new List<Guid>();

            foreach (Adhesion item in lstAdhesion)
            {
                // Empty partner IDs are skipped, so they never reach the entity request.
                if (item.Adherent.PartenaireId != Guid.Empty)
                    lstIdEntite.Add(item.Adherent.PartenaireId);

                if (item.IdProfil.HasValue)
                {
                    // Profile IDs are de-duplicated here, while entity IDs are de-duplicated by
                    // Distinct when the request is built.
                    if (!lstIdProflils.Contains(item.IdProfil.Value))
                        lstIdProflils.Add(item.IdProfil.Value);
                }
            }

            // One batched request covers every partner. For example, partner IDs A, A and empty
            // send the list [A].
            var entites = new ApiRequest<List<Entite>>(
                await _refitEntite.GetListEntite(lstIdEntite.Distinct().ToList(),
                    cancellationToken: cancellationToken), null);

            // If this request fails or returns nothing, every Partenaire is left as the adherent
            // client returned it.
            if (entites.IsSuccessStatusCode && entites.Content.Count > 0)
            {
                foreach (Adhesion item in lstAdhesion)
                {
                    // An adhesion whose partner is not in the returned list gets null.
                    item.Partenaire = entites.Content.FirstOrDefault(x => x.Id == item.Adherent.PartenaireId);
                }
            }
            
            // Profiles are fetched only if at least one adhesion has a profile ID. This call takes
            // no cancellation token, so the timeout does not apply to it.
            if (lstIdProflils.Any())
            {
                var apiResponse = await _profileService.GetFamilyProfiles();
                if (apiResponse.IsSuccessStatusCode && apiResponse.Content.Count > 0)
                {
                    foreach (Adhesion item in lstAdhesion)
                    {
                        // An adhesion with no IdProfil, or one that matches no returned profile,
                        // gets a null Profil.
                        item.Profil = apiResponse.Content.FirstOrDefault(x => x.Id == item.IdProfil);
                    }
                }
            }
        }

        // The adhesion items were changed in place, so the returned wrapper holds the enriched
        // objects.
        return adhesion;
    }

    public Task<ApiResponse<List<Adhesion>>> GetAdhesionByUserId(Guid IdUser, TimeSpan timeoutDelay = new TimeSpan())
    {
        CancellationToken cancellationToken = timeoutDelay != new TimeSpan()
                                              ? new CancellationTokenSource(timeoutDelay).Token
                                              : default;

        return this._refitAdherent.GetAdhesionByUserId(IdUser, cancellationToken);
    }

    public Task<ApiResponse<List<Adhesion>>> DeleteAdhesion(Guid IdAdhesion, TimeSpan timeoutDelay = new TimeSpan())
    {
        CancellationToken cancellationToken = timeoutDelay != new TimeSpan()
                                              ? new CancellationTokenSource(timeoutDelay).Token
                                              : default;

        return this._refitAdherent.DeleteAdhesion(IdAdhesion, cancellationToken);
    }

    public async Task<ApiResponse<Adherent>> GetAdherentByCode(string code, TimeSpan timeoutDelay = new TimeSpan())
    {
        CancellationToken cancellationToken = timeoutDelay != new TimeSpan()
                                              ? new CancellationTokenSource(timeoutDelay).Token
                                              : default;

        var response = await this._refitAdherent.GetAdherentByCode(code, cancellationToken);

        // The entity is looked up only for a successful response with content, using the same
        // timeout token.
        if (response?.IsSuccessStatusCode == true)
        {
            if (response?.Content != null)
            {
                var entite = await this._refitEntite.GetEntite(idEntite: response.Content.PartenaireId,
                    cancellationToken: cancellationToken);

                // If the entity response is null, Entite is set to null.
                response.Content.Entite = entite?.Content;
            }
        }

        return response;
    }

    public Task<ApiResponse<Guid?>> AddAdhesion(Adhesion adhesion, TimeSpan timeoutDelay = new TimeSpan())
    {
        CancellationToken cancellationToken = timeoutDelay != new TimeSpan()
                                              ? new CancellationTokenSource(timeoutDelay).Token
                                              : default;

        return this._refitAdherent.AddAdhesion(adhesion, cancellationToken);
    }
}
