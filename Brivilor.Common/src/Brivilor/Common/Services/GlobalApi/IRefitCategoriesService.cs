/*
 * Refit client for the public category list, returned either flat or through GetAll, which also
 * takes a depth limit.
 */
using Brivilor.Common.Models.Brivilor;
using Refit;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Brivilor.Common.Services.GlobalApi
{
    public interface IRefitCategoriesService
    {
        [Get("/public/Categories/GetAllFlat?withDeleted={withDeleted}&allCat={allCat}")]
        Task<ApiResponse<IEnumerable<Categorie>>> GetAllFlat(bool withDeleted = false, bool allCat = false, System.Threading.CancellationToken cancellationToken = default);

        /// <summary>
        /// limitdepth defaults to -1. All three values are always written into the query string,
        /// even when they keep their defaults.
        /// </summary>
        [Get("/public/Categories/GetAll?withDeleted={withDeleted}&allCat={allCat}&limitdepth={limitdepth}")]
        Task<ApiResponse<IEnumerable<Categorie>>> GetAll(bool withDeleted = false, bool allCat = false, int limitdepth = -1, System.Threading.CancellationToken cancellationToken = default);
    }
}
