/*
 * Refit client for an entity's opening hours. The entity id is a string and is sent as a query
 * parameter.
 */
using Brivilor.Common.Models.Brivilor;
using Refit;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Brivilor.Common.Services.GlobalApi
{
    public interface IRefitOpenHoursService
    {
        [Get("/public/openHours/Get")]
        Task<ApiResponse<List<OpenHours>>> GetOpenHours(string IdEntite, System.Threading.CancellationToken cancellationToken = default);
    }
}
