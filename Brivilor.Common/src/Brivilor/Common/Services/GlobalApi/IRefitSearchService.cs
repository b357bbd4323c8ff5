/*
 * Refit client for the paged search of results around a position.
 */
using Brivilor.Common.Models;
using Brivilor.Core.Helpers;
using Refit;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Brivilor.Common.Services.GlobalApi
{
    public interface IRefitSearchService
    {
        /// <summary>
        /// Every argument is written into the query string. With only the four required arguments,
        /// the call requests page 1 of 20 results with distance 20, day and times 0, allCountry
        /// false and premium true. Categories and features each become one query value through
        /// RefitHelper.JsonStringList.
        /// </summary>
        [Headers("Authorization: Bearer")]
        [Get("/public/Search/GetPage?startLocLattitude={latitude}&startLocLong={longitude}&Categorie={categories}&Features={features}&ScheduleDay={scheduleDay}&ScheduleStartTime={scheduleStartTime}&ScheduleEndTime={scheduleEndTime}&distance={distance}&allCountry={allCountry}&PageSize={pageSize}&PageNumber={pageNumber}&Premium={premium}")]
        Task<ApiResponse<List<SearchResult>>> GetPage(double latitude, double longitude, RefitHelper.JsonStringList<Guid> categories, RefitHelper.JsonStringList<Guid> features,  int scheduleDay = 0, int scheduleStartTime = 0, int scheduleEndTime = 0, int distance = 20, bool allCountry = false, int pageSize = 20, int pageNumber = 1, bool premium = true, CancellationToken cancellationToken = default);
    }
}
