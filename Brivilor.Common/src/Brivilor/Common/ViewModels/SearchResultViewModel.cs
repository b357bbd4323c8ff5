/*
 * Runs a paged place search for the criteria held by SearchCriteriaViewModel and fills a
 * SearchResultList, 20 results per page. Each change to the criteria, once they are initialised,
 * starts a new page-1 search. LoadPage validates the criteria, finds a reference position (a
 * stored "SearchLocation" preference first, otherwise the device position with its address written
 * back into the location input), builds a cache key from the user, position, schedule, distance,
 * all-country flag, category and features, and clears the "GET_PAGE" cache when that key changes.
 * Results are marked as favourites, the page count comes from the total carried by the first
 * result, and each successful search is logged with AppCenter.
 */
using Microsoft.Extensions.Logging;
using Brivilor.Common;
using Brivilor.Common.Helpers;
using Brivilor.Common.Models;
using Brivilor.Common.Services;
using Brivilor.Common.Services.Cache;
using Brivilor.Common.Services.GlobalApi;
using Brivilor.Common.ViewModels.SearchCriteria;
using Brivilor.Core.Bindable;
using Brivilor.Core.Validation;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Brivilor.Common.ViewModels
{
    public class SearchResultViewModel : BaseViewModel, IResultListController
    {
        private readonly SearchService _searchService;
        private readonly ILocationService _locationService;
        private readonly ProfileService _profileService;
        private readonly IRefitAddressService _addressService;

        /// <summary>
        /// Kept between pages; replaced on page 1 or when still null.
        /// </summary>
        private GpsPosition _refPosition;
        /// <summary>
        /// Null until the first successful load, so the first search never forces a reload.
        /// </summary>
        private string _cacheRef;

        public SearchResultList List { get; }
        
        /// <summary>
        /// Passed to GetPage as the page size and used to derive PageCount.
        /// </summary>
        public int PageSize { get; } = 20;
        public int DisplayPageIndex { get; set; }
        public int CurrentPageIndex { get; private set; }
        public int PageCount { get; private set; }

        public SearchCriteriaViewModel CriteriaViewModel { get; }

        public bool ShouldReload { get; set; }

        public SearchResultViewModel(
            SearchCriteriaViewModel criteriaViewModel,
            SearchService searchService,
            ILocationService locationService,
            ProfileService profileService,
            IRefitAddressService addressService)
        {
            CriteriaViewModel = criteriaViewModel;
            _searchService = searchService;
            _locationService = locationService;
            _profileService = profileService;
            _addressService = addressService;

            List = new SearchResultList(this);

            // Every criteria change runs OnCriteriasChanged, which may start a new page-1 search.
            criteriaViewModel.CriteriasChanged += async (s, e) => await OnCriteriasChanged(e.FromLocation);
        }

        public Task Initialize()
        {
            return CriteriaViewModel.Initialize();
        }

        public Task<bool> ExecuteSearch()
        {
            return LoadPage(1, false);
        }

        public async Task<bool> LoadPage(int pageIndex, bool appendResult)
        {
            List<Guid>? categoryIds;
            List<Guid>? featurIds;
            Boolean allCountry;

            if (List.IsLoading)
            {
                return false;
            }

            // Stops appends past the last page; while PageCount is 0 any append is refused.
            if (appendResult && pageIndex > PageCount)
            {
                return false;
            }

            // Validation runs before IsLoading is set, so a rejected search leaves the flag
            // untouched.
            if (!CriteriaViewModel.Validate(true))
            {
                App.Current.LogWarn($"[SearchResultViewModel][LoadPage] Invalid CriteriaViewModel, cancelling load !");
                return false;
            }

            if (pageIndex < 1)
            {
                pageIndex = 1;
            }

            List.IsLoading = true;

            try
            {
                if(pageIndex == 1 || _refPosition == null)
                {
                    _refPosition = await GetReferencePosition();
                }
               
                // With no position the load stops before the list is cleared, so the old results
                // stay on screen.
                if(_refPosition == null)
                {
                    List.IsLoading = false;
                    App.Current.LogWarn($"[SearchResultViewModel][LoadPage] Invalid refPosition, cancelling load !");
                    return false;
                }

                List.ReferencePosition = _refPosition;
                
                if (!appendResult)
                {
                    List.Items.Clear();
                }

                // Only one category is sent; null means no category filter.
                categoryIds = CriteriaViewModel.CategoryViewModel.SelectedItem == null
                ? null
                : new List<Guid>() { CriteriaViewModel.CategoryViewModel.SelectedItem.Id };
            
                featurIds = CriteriaViewModel.FeaturesViewModel.SelectedItemIds == null
                ? null
                : CriteriaViewModel.FeaturesViewModel.SelectedItemIds.ToList();

                // The all-country search applies only when the selected category allows it and the
                // distance setting has AllCountry set.
                allCountry = CriteriaViewModel.CategoryViewModel.SelectedItem?.AllowAllCountrySearch() == true && CriteriaViewModel.DistanceViewModel.AllCountry;

                // Null values such as an unset schedule day become empty segments, and category
                // and feature ids are appended in order, e.g. "u_45.1_4.2_____10_False_c1_f1_f2".
                string cacheRef = string.Join("_", new object[] { App.Current.User?.Id,
                    _refPosition.Latitude,
                    _refPosition.Longitude,
                    CriteriaViewModel.FeaturesViewModel.ScheduleDay,
                    CriteriaViewModel.FeaturesViewModel.ScheduleStartTime,
                    CriteriaViewModel.FeaturesViewModel.ScheduleEndTime,
                    CriteriaViewModel.DistanceViewModel.Distance,
                    allCountry
                }
              .Concat(categoryIds?.Select(x => (object)x) ?? Enumerable.Empty<object>())
              .Concat(featurIds?.Select(x => (object)x) ?? Enumerable.Empty<object>())
              .Select(p => p?.ToString()).ToArray());

                // Any change in the key clears every cached page, so a new search never reuses
                // pages from the previous one.
                bool forceLoad = !string.IsNullOrEmpty(_cacheRef) && !string.Equals(cacheRef, _cacheRef);
                if (forceLoad)
                {
                    await "GET_PAGE".InvalidateAsync();
                }

                // Page 3 of the key above is stored under "..._f2_3".
                string cacheId = String.Format("{0}_{1}", cacheRef, pageIndex);

                // Unset schedule values go to the request as their defaults, while the key keeps
                // them as empty segments.
                List<SearchResult>? result = await "GET_PAGE".GetValueAsync(async () =>
                (await _searchService.GetPage(
                    _refPosition.Latitude,
                    _refPosition.Longitude,
                    categoryIds,
                    featurIds,
                    CriteriaViewModel.FeaturesViewModel.ScheduleDay.GetValueOrDefault(),
                    CriteriaViewModel.FeaturesViewModel.ScheduleStartTime.GetValueOrDefault(),
                    CriteriaViewModel.FeaturesViewModel.ScheduleEndTime.GetValueOrDefault(),
                    CriteriaViewModel.DistanceViewModel.Distance,
                    allCountry,
                    PageSize,
                    pageIndex
                    ))?.Content, cacheId, forceLoad: forceLoad);

                ShouldReload = result == null;

                // The favourite flag is set after the cache read, so cached results also get the
                // current favourites.
                if (result?.Count() > 0)
                {
                    var favorites = await FavoritesHelper.GetFavorites();

                    foreach (var item in result)
                    {
                        item.Favorite = favorites.Contains(item.Entite.Id);
                    }

                }

                _cacheRef = cacheRef;

                // Null when the page is empty or null, which makes PageCount 0.
                List.ItemsCount = result?.FirstOrDefault()?.TotalResult;
                CurrentPageIndex = pageIndex;
                DisplayPageIndex = pageIndex;
                // Example: a total of 45 with PageSize 20 gives Ceiling(2.25) = 3 pages.
                PageCount = (int)Math.Ceiling((decimal)(List.ItemsCount.GetValueOrDefault()) / PageSize);

                // The flag is lowered before items are added.
                List.IsLoading = false;

                if (result != null)
                {
                    List.Items.AddRange(result.Select(p => new Core.ViewModels.List.SelectableItem<SearchResult>() { Model = p }));
                }
                
                // Records the user id, location input, category name and page count for the
                // search.
                App.Current.LogAppCenter("[SearchResultViewModel][LoadPage] Search",new Dictionary<string, string>{
                    {"IdUser",App.Current.User?.Id.ToString()},
                    {"Adresse",CriteriaViewModel.LocationViewModel.Input},
                    {"Categorie", String.Join(",",(new List<string>{CriteriaViewModel.CategoryViewModel.SelectedItem?.Name}))},
                    {"Page", PageCount.ToString()},
                });

                return true;
            }
            catch (Exception e)
            {
                App.Current.LogError(e);
                // A failure logs, releases the loading flag and returns false, keeping the
                // previous key and page indexes.
                List.IsLoading = false;
                return false;
            }
        }

        public Task<bool> LoadNextPage()
        {
            return LoadPage(CurrentPageIndex + 1, true);
        }

        public async Task<GpsPosition> GetReferencePosition()
        {
            // A stored location always wins over the device position and is used without checking
            // permission.
            string? jsonLocation = App.Current.PreferencesManager.GetValue<string>("SearchLocation",string.Empty);

            if (!string.IsNullOrEmpty(jsonLocation))
            {
                return JsonConvert.DeserializeObject<GpsPosition>(jsonLocation);
            }
          
            // The device position is read only when the user allowed localisation in preferences
            // and the OS permission is granted.
            if(App.Current.PreferencesManager.GetValue<bool>("UserAuthorizeLocalization",false) && _locationService.IsLocationPermissionGranted())
            {
                GpsPosition? pos = await _locationService.GetUserPosition(5000);

                if(pos != null)
                {
                    // The address lookup only updates the input label; a failed lookup still
                    // returns the device position.
                    var response = await _addressService.GetAddressByCoordinates(pos.Latitude, pos.Longitude);
                    
                    if (response.IsSuccessStatusCode)
                    {
                        if (!string.IsNullOrEmpty(response.Content?.Label))
                        {
                            // SkipUpdateFromInput is raised only while the looked-up label is
                            // written into the input.
                            CriteriaViewModel.LocationViewModel.SkipUpdateFromInput = true;
                            CriteriaViewModel.LocationViewModel.Input = response.Content.Label;
                            CriteriaViewModel.LocationViewModel.SkipUpdateFromInput = false;
                        }
                    }
                }
                
                // May be null when no device position was obtained, which makes LoadPage cancel.
                return pos;
            }
            
            return null;
        }

        private async Task OnCriteriasChanged(bool fromLocation)
        {
            // Changes raised before the criteria are initialised start no search.
            if (CriteriaViewModel.IsInitialized)
            {
                // A change that comes from the location registers the user's selection before the
                // search.
                if(fromLocation)
                    await CriteriaViewModel.LocationViewModel.RegisterUserSelection();
                await ExecuteSearch();
            }
        }

        public Task<bool> ToggleFavorite(SearchResult model, bool? state = null)
        {
            return _profileService.ToggleFavorite(model,state);
        }
    }

    /// <summary>
    /// Result row that wraps one selectable search result.
    /// </summary>
    public class SearchResultPlaceRow : ISearchResultRow
    {
        public Core.ViewModels.List.SelectableItem<SearchResult> DataItem { get; set; }
        
    }

    /// <summary>
    /// Row type with no data of its own.
    /// </summary>
    public class SearchResultInvitAssoRow : ISearchResultRow
    {      
    }
}
