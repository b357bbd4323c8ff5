using Brivilor.Common.Models.Brivilor;
using Brivilor.Common.Services.GlobalApi;
using Brivilor.Core.Extensions;

namespace Brivilor.Common.Helpers;

/// <summary>
/// Every category of the tree in one list: the instances in the list are those held by their
/// parents' SubCategories, so a category can be found by reference from either side.
/// </summary>
public static class CategoryHelper
{
    private static List<Categorie>? _categories;

    /// <summary>
    /// With useCache false the tree is read from the server again. A failed read gives the last list
    /// (empty if none).
    /// </summary>
    public static async Task<IEnumerable<Categorie>> GetAllCategories(bool useCache = true)
    {
        if (_categories != null && useCache)
            return _categories;

        var response = await App.Current.ServiceProvider.GetRequiredService<IRefitCategoriesService>().GetAll();
        if (response.IsSuccessStatusCode && response.Content != null)
            _categories = response.Content.Flatten(c => c.SubCategories).ToList();

        return _categories ?? new List<Categorie>();
    }
}
