/*
 * Refit client for an entity group's news, its events, and both together. Every call sends the
 * Bearer header.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Brivilor.Common.Models;
using Brivilor.Common.Models.Brivilor;
using Refit;
using System.Threading;

namespace Brivilor.Common.Services.GlobalApi
{
    public interface IRefitNewsEventService
    {
        /// <summary>
        /// AliasAs sends the withDeleted argument under the query name visibleOnly. GetAllEvent
        /// below does the same.
        /// </summary>
        [Get("/news/AllInGroup/{EntiteId}")]
        [Headers("Authorization: Bearer")]
        Task<ApiResponse<List<Brivilor.Common.Models.Brivilor.News>>> GetAllNews(Guid EntiteId, [AliasAs("visibleOnly")]bool withDeleted = false, System.Threading.CancellationToken cancellationToken = default);

        [Get("/event/AllInGroup/{EntiteId}")]
        [Headers("Authorization: Bearer")]
        Task<ApiResponse<List<Brivilor.Common.Models.Brivilor.Event>>> GetAllEvent(Guid EntiteId, [AliasAs("visibleOnly")]bool withDeleted = false, System.Threading.CancellationToken cancellationToken = default);

        /// <summary>
        /// Returns news and events together in one GroupNewsEvents reply, with no extra query flag.
        /// </summary>
        [Get("/public/news/group/{EntiteId}")]
        [Headers("Authorization: Bearer")]
        Task<ApiResponse<GroupNewsEvents>> GetGroupNewsEvent(Guid EntiteId, System.Threading.CancellationToken cancellationToken = default);
    }
}
