/*
 * Refit client for activity schedules, fetched for a single activity or for a list of activities.
 * Both calls send the Bearer header.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Brivilor.Common.Models;
using Brivilor.Common.Models.Brivilor;
using Refit;
using Brivilor.Core.Helpers;
using System.Threading;

namespace Brivilor.Common.Services.GlobalApi
{
    public interface IRefitScheduleService
    {
        /// <summary>
        /// The route has no placeholders, so idActivitie and inactiveCategories are sent as query
        /// parameters.
        /// </summary>
        [Headers("Authorization: Bearer")]
        [Get("/public/schedules/GetSchedules")]
        Task<ApiResponse<List<SchedulesGroup>>> GetByActivitieId(Guid idActivitie, bool inactiveCategories = false, CancellationToken cancellationToken = default);


        /// <summary>
        /// RefitHelper.JsonStringList turns the id list into the single listIdActivitie query
        /// value.
        /// </summary>
        [Headers("Authorization: Bearer")]
        [Get("/public/schedules/GetSchedulesByList?listIdActivitie={listIdActivitie}&inactiveCategories={inactiveCategories}")]
        Task<ApiResponse<List<SchedulesGroup>>> GetByListActivitieId(RefitHelper.JsonStringList<Guid> listIdActivitie, bool inactiveCategories = false, CancellationToken cancellationToken = default);
    }
}
