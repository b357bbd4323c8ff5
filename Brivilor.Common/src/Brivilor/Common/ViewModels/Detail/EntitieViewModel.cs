/*
 * Loads one partner entity for a detail page, tracks whether it is a favorite, and groups its
 * activity categories under their top-level categories. Initialize must run first, because it
 * fills Partenaire and AllCategories, which GetPartenaireCategories and FindRoot read.
 */
using Brivilor.Core;
using Brivilor.Core.Bindable;
using Brivilor.Common.Services.GlobalApi;
using Brivilor.Common.Services.Medias;
using Microsoft.Extensions.Logging;
using Brivilor.Common.Services.Cache;
using Brivilor.Common.Models.Brivilor;
using Brivilor.Common.Services;
using Brivilor.Common.Helpers;
using Brivilor.Common.ViewModels.Components;

namespace Brivilor.Common.ViewModels.Detail
{
    public class EntitieViewModel : BaseViewModel
    {
        private readonly IRefitEntiteService _entiteService;
        private readonly IRefitProfileService _profileService;

        public Entite Partenaire { get; set; }

        public bool IsFavorite { get; set; }

        public IMediaService MediaService { get; }

        public IEnumerable<Categorie> AllCategories { get; set; }

        public EntitieViewModel(
            IRefitEntiteService entiteService,
            IMediaService mediaService,
            IRefitProfileService profileService
        )
        {
            _entiteService = entiteService;
            _profileService = profileService;
            MediaService = mediaService;
        }

        public async Task Initialize(Guid entiteId, bool forceReload)
        {
            try
            {
                Partenaire = await CacheServiceExtensions.GetValueAsync(
                    "DETAIL_PAGE",
                    async () => (await _entiteService.GetEntite(entiteId, false, false))?.Content,
                    $"DETAIL_{entiteId}",
                    forceLoad: forceReload);

                App.Current.LogAppCenter("[EntitieViewModel][Init] Show Partenaire", new Dictionary<string, string>{
                    { "IdAsso", Partenaire.Id.ToString() },
                    { "NameAsso", Partenaire.Name }
                });

                var list = await FavoritesHelper.GetFavorites();
                // False when the partner did not load. It is also false when the list is null,
                // because Contains then yields null, which fails the == true test.
                IsFavorite = Partenaire != null && list?.Contains(Partenaire.Id) == true;

                var criteriaViewModel = App.Current.CreateViewModel<SearchCriteriaCategoryViewModel>();
                await criteriaViewModel.Initialize();
                AllCategories = criteriaViewModel.AllCategories;
            }
            catch (Exception ex)
            {
                App.Current.LogError(ex);
            }
        }

        /// <summary>
        /// Flattens every activity's categories, removes repeated Ids, and groups them by their
        /// level-1 root, skipping groups whose root is missing or has no Node. For categories A, A1
        /// and B2, where A1's root is A and B2's root is B, the result is {A: [A1], B: [B2]}.
        /// Returns null when Partenaire or its Activities is null.
        /// </summary>
        public Dictionary<Categorie, Categorie[]> GetPartenaireCategories()
        {
            var categories = Partenaire?.Activities?.SelectMany(p => p.Categories).DistinctBy(p => p.Id)
                .GroupBy(FindRoot)
                .Where(p => p.Key?.Node is not null)
                .OrderBy(p => p.Key.Node)
                .ToDictionary(p => p.Key, p => p.Where(x => x != p.Key).OrderBy(x => x.Node).ToArray());

            return categories;
        }

        private Categorie FindRoot(Categorie categorie)
        {
            var result = AllCategories.FirstOrDefault(p => string.Equals(p.Node, categorie.Node, StringComparison.InvariantCultureIgnoreCase));

            while (result != null)
            {
                if (result?.NodeLevel == 1)
                {
                    return result;
                }

                // Steps up one level by finding the category whose SubCategories contains the
                // current one. It returns null if the chain ends before reaching level 1.
                result = AllCategories.FirstOrDefault(p => p.SubCategories?.Contains(result) == true);
            }

            return null;
        }


        public async Task<bool> ToggleFavorite()
        {
            var value = !IsFavorite;
            var isSuccess = await _profileService.SetFavoriteState(Partenaire?.Id.ToString(), value);
            // The flag and the favorites-changed notification change only on success, so a failed
            // call leaves IsFavorite as it was.
            if (isSuccess)
            {
                IsFavorite = value;
                await FavoritesService.RaiseFavoritesChanged();
            }
            return isSuccess;
        }
    }
}
