/*
 * Refit client for entities: several by id through the authenticated endpoint, or one through the
 * public endpoint.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Threading.Tasks;
using Brivilor.Common.Models;
using Brivilor.Common.Models.Brivilor;
using Refit;
using Brivilor.Core.Helpers;
using System.Threading;

namespace Brivilor.Common.Services.GlobalApi
{
    public interface IRefitEntiteService
    {

        /// <summary>
        /// RefitHelper.JsonStringList turns the id list into the single idEntite query value.
        /// withDeleted and inactiveCategories are not in the route, so they are added as extra
        /// query parameters.
        /// </summary>
        [Headers("Authorization: Bearer")]
        [Get("/Entite/GetList?idEntite={ListEntiteId}")]
        Task<ApiResponse<List<Entite>>> GetListEntite(RefitHelper.JsonStringList<Guid> ListEntiteId, bool withDeleted = false, bool inactiveCategories = false, System.Threading.CancellationToken cancellationToken = default);

        [Get("/public/entite/Get")]
        Task<ApiResponse<Entite>> GetEntite(Guid idEntite, bool withDeleted = false, bool inactiveCategories = false, System.Threading.CancellationToken cancellationToken = default);
    }
}
