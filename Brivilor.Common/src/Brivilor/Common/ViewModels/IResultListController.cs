/*
 * Paged result-list contract. It tracks the displayed and current page, the page count and the
 * page size. It loads a page either replacing or appending results, and changes a result's
 * favourite state, with an optional target state.
 */
using Brivilor.Common.Models;
using Brivilor.Common.Models.Brivilor;
using System.Threading.Tasks;

namespace Brivilor.Common.ViewModels
{
    public interface IResultListController
    {
        int DisplayPageIndex { get; set; }

        int CurrentPageIndex { get; }
        int PageCount { get; }
        int PageSize { get; }

        Task<bool> LoadPage(int pageIndex, bool appendResult);

        Task<bool> LoadNextPage();

        Task<bool> ToggleFavorite(SearchResult model, bool? state = null);

    }
}
