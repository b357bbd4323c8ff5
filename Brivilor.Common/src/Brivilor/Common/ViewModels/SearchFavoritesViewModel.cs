/*
 * Loads the current user's favourite entities into a result list as one page, reusing cached
 * responses while the user, position and set of favourite ids stay the same. LoadPage refuses
 * overlapping loads, takes a reference position only when location permission is granted, builds a
 * cache key, clears the "USER_FAVORITES_ENTITIES" cache when that key differs from the last one,
 * and fills the shared list with wrapped results. LoadNextPage asks for CurrentPageIndex + 1,
 * which is refused once a load has set PageCount to 1. Favourite toggling goes straight to the
 * profile service.
 */
using Microsoft.Extensions.Logging;
using Brivilor.Common;
using Brivilor.Common.Helpers;
using Brivilor.Common.Models;
using Brivilor.Common.Models.Brivilor;
using Brivilor.Common.Services;
using Brivilor.Common.Services.Cache;
using Brivilor.Common.Services.GlobalApi;
using Brivilor.Common.ViewModels.SearchCriteria;
using Brivilor.Core.Bindable;
using Brivilor.Core.ViewModels.List;
using Brivilor.Core.Validation;
using Newtonsoft.Json;
using Refit;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Brivilor.Common.ViewModels
{
    public class SearchFavoritesViewModel : BaseViewModel, IResultListController
    {
        private readonly ProfileService _profileService;
        private readonly ILocationService _locationService;

        public SearchResultList List { get; }

        /// <summary>
        /// Set by LoadPage to the item count or 20, whichever is larger: 35 favourites give 35, 5
        /// give 20.
        /// </summary>
        public int PageSize { get; set; }
        public int DisplayPageIndex { get; set; }
        public int CurrentPageIndex { get; private set; }
        /// <summary>
        /// Stays 0 until a load succeeds, so LoadNextPage before any search asks for page 1 with
        /// append and is refused.
        /// </summary>
        public int PageCount { get; private set; }

        public bool ShouldReload { get; set; }

        /// <summary>
        /// Key of the last successful load; while it is empty the next load never forces a reload.
        /// </summary>
        private string _cacheRef = string.Empty;

        public SearchFavoritesViewModel(
            ProfileService profileService,
            ILocationService locationService)
        {
            _profileService = profileService;
            _locationService = locationService;
            List = new SearchResultList(this);
        }

        public Task Initialize()
        {
            return Task.CompletedTask;
        }

        public Task<bool> ExecuteSearch()
        {
            return LoadPage(1, false);
        }

        public async Task<bool> LoadPage(int pageIndex, bool appendResult)
        {
            // IsLoading acts as the lock against overlapping loads and is cleared on every path
            // that set it.
            if (List.IsLoading)
            {
                return false;
            }

            if (appendResult && pageIndex > PageCount)
            {
                return false;
            }

            if (pageIndex < 1)
            {
                pageIndex = 1;
            }

            List.IsLoading = true;

            try
            {
                // The position is refreshed for page 1 and reused for later pages, so the list and
                // the key stay on one position.
                if (pageIndex == 1 || List.ReferencePosition == null)
                {
                    List.ReferencePosition = await GetReferencePosition();
                }

                if (!appendResult)
                {
                    // A fresh load replaces the items; an append keeps them.
                    List.Items.Clear();
                }

                // The key holds the user, the position and the favourite ids the request asks for;
                // a null position gives empty segments.
                string cacheRef = string.Join("_", new object[] { App.Current.User?.Id,
                List.ReferencePosition?.Latitude,
                List.ReferencePosition?.Longitude}
              .Concat((await FavoritesHelper.GetFavorites())?.Select(x => (object)x) ?? Enumerable.Empty<object>())
              .Select(p => p?.ToString()).ToArray());

                // Moving, switching user or changing a favourite invalidates the whole favourites
                // cache before reading.
                bool forceLoad = !string.IsNullOrEmpty(_cacheRef) && !string.Equals(cacheRef, _cacheRef);

                // Example: key "u_48.85_2.35_g1" after "u___g1" (no position before) forces a
                // reload; on the first load _cacheRef is empty and nothing is forced.
                if (forceLoad)
                {
                    await "USER_FAVORITES_ENTITIES".InvalidateAsync();
                }

                // Each page has its own entry, e.g. "u_48.85_2.35_g1_1" for page 1.
                string cacheId = String.Format("{0}_{1}", cacheRef, pageIndex);

                var result = await "USER_FAVORITES_ENTITIES".GetValueAsync(async () =>
                 (await _profileService.GetEntiteFavorite())?.Content, cacheId, forceLoad: forceLoad);

                // A null result, from the service or the cache, asks the view to reload later.
                ShouldReload = result == null;

                // The key is stored only here, after a successful read, so a failed load leaves
                // the previous key in place.
                _cacheRef = cacheRef;

                List.ItemsCount = result?.Count ?? 0;

                CurrentPageIndex = pageIndex;
                DisplayPageIndex = pageIndex;
                // The whole favourites list is one page, whatever its size.
                PageCount = 1;

                PageSize = List.ItemsCount > 20 ? List.ItemsCount.Value : 20;
                // The flag is lowered before items are added.
                List.IsLoading = false;

                if (result != null)
                {
                    List.Items.AddRange(result.Select(p => new Core.ViewModels.List.SelectableItem<SearchResult>() { Model = p }));
                }

                if (List.Items.Count == 0)
                {
                    // When nothing ends up in the list, a change notification is still raised.
                    List.Items.RaiseCollectionChanged();
                }

                return true;
            }
            catch (Exception e)
            {
                // A failure logs, releases the loading flag and returns false without changing
                // page indexes or the stored key.
                App.Current.LogError(e);
                List.IsLoading = false;
                return false;
            }
        }

        public Task<bool> LoadNextPage()
        {
            return LoadPage(CurrentPageIndex + 1, true);
        }

        public Task<bool> ToggleFavorite(SearchResult model, bool? state = null)
        {
            return _profileService.ToggleFavorite(model, state);
        }

        public async Task<GpsPosition> GetReferencePosition()
        {
            // Without permission the reference position is null and the key gets empty position
            // segments.
            if (_locationService.IsLocationPermissionGranted())
            {
                return await _locationService.GetUserPosition(5000);
            }
            return null;
        }
    }
}
