/*
 * Fetches one page of search results from the Refit search client. For an authenticated user, it
 * marks which results are among their favorites before returning the same response object. The
 * timeout argument becomes a cancellation token for the HTTP call. Failed responses are returned
 * as they came, so callers check the status themselves.
 */
namespace Brivilor.Common.Services.GlobalApi
{
    public class SearchService
    {
        private readonly IRefitProfileService _refitProfile;
        private readonly IRefitSearchService _refitSearch;

        public SearchService(IRefitProfileService refitProfile,
                             IRefitSearchService refitSearch)
        {
            _refitProfile = refitProfile;
            _refitSearch = refitSearch;
        }

        public async Task<ApiResponse<List<SearchResult>>> GetPage(double latitude,
                                                                   double longitude,
                                                                   List<Guid> categories,
                                                                   List<Guid> features,
                                                                   int scheduleDay = 0,
                                                                   int scheduleStartTime = 0,
                                                                   int scheduleEndTime = 0,
                                                                   int distance = 20,
                                                                   bool allCountry = false,
                                                                   int pageSize = 20,
                                                                   int pageNumber = 1,
                                                                   bool premium = true,
                                                                   TimeSpan timeoutDelay = default)
        {
            // The default TimeSpan equals TimeSpan.Zero, so both the default and an explicit zero
            // mean no timeout. Any other value, such as 10 seconds, yields a token that cancels
            // after that delay.
            CancellationToken realCancellationToken = timeoutDelay != default
                ? new CancellationTokenSource(delay: timeoutDelay).Token
                : default;

            // All filter and paging values are forwarded unchanged; this method checks none of
            // their ranges.
            var lstResult = await _refitSearch.GetPage(latitude, longitude, categories, features, scheduleDay, scheduleStartTime, scheduleEndTime, distance, allCountry, pageSize, pageNumber, premium, realCancellationToken);

            // Favorites are looked up only when the call succeeded, returned results and a user is
            // signed in, so anonymous or empty searches skip that call.
            if (lstResult.IsSuccessStatusCode && lstResult.Content.Count > 0 && App.Current.IsAuthenticated)
            {
                var lstFavorites = await FavoritesHelper.GetFavorites(force: false);
                // A null favorites list leaves every Favorite flag as the API returned it.
                if (lstFavorites != null)
                {
                    // Each result is marked by whether its Entite.Id appears in the favorites
                    // collection.
                    foreach (var item in lstResult.Content)
                        item.Favorite = lstFavorites.Contains(item.Entite.Id);
                }
            }

            return lstResult;
        }
    }
}
