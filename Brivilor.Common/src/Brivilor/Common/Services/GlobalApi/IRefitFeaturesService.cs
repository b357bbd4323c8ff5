/*
 * Refit client for the public list of feature types. Unlike its neighbours, it takes no
 * cancellation token.
 */
using Brivilor.Common.Models.Brivilor;
using Refit;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Brivilor.Common.Services.GlobalApi
{
    public interface IRefitFeaturesService
    {
        [Get("/public/features/GetFeatures")]
        Task<ApiResponse<List<FeaturesType>>> GetFeatures();
    }
}
