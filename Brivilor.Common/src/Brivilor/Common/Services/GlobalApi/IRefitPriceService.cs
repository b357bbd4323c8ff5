/*
 * Refit client for an entity's prices. The route has no placeholder, so idEntite is sent as a
 * query parameter.
 */
using Brivilor.Common.Models.Brivilor;
using Refit;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Threading;

namespace Brivilor.Common.Services.GlobalApi
{
    public interface IRefitPriceService
    {
        [Get("/public/price/GetByEntite")]
        Task<ApiResponse<List<Price>>> GetPrice(Guid idEntite, System.Threading.CancellationToken cancellationToken = default);
    }
}
