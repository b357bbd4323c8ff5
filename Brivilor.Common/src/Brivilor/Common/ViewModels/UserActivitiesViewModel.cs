/*
 * Keeps the user's favourite activity categories, picked from the full category list. Initialize
 * loads the favourite ids from the profile API and maps them to known categories sorted by Node.
 * AddCategorie and RemoveCategorie call the API and then update Items locally only when the
 * response succeeds, so AllCategories must already be loaded by Initialize.
 */
using Brivilor.Common.Helpers;
using Brivilor.Common.Models.Brivilor;
using Brivilor.Common.Services.GlobalApi;
using Brivilor.Core.Bindable;
using Brivilor.Core.Models;
using Brivilor.Core.Validation;
using Refit;
using System.Linq;

namespace Brivilor.Common.ViewModels
{
    public class UserActivitiesViewModel : BaseViewModel
    {
        private IRefitProfileService _profileService;
        public IEnumerable<Categorie> AllCategories { get; set; }
        public IList<Categorie> Items { get; set; }
        public UserActivitiesViewModel(IRefitProfileService profileService)
        {
            _profileService = profileService;
        }

        public async Task Initialize()
        {
            var response = await _profileService.GetFavoriteActivity(App.Current.User.Id);

            // A null response or content counts as no favourites.
            var ids = response?.Content ?? new List<Guid>();
            var categories = await CategoryHelper.GetAllCategories(false);

            // Ids with no matching category are dropped, and the rest are sorted by Node.
            var filtered = categories.Where(p => ids.Contains(p.Id)).OrderBy(p => p.Node).ToList();

            AllCategories = categories;
            Items = filtered;
        }

        /// <summary>
        /// The response is returned whatever its status; an exception is logged and gives null.
        /// </summary>
        public async Task<ApiResponse<object>?> AddCategorie(Guid id)
        {
            try
            {
                var response = await _profileService.AddNewFavoriteActivity(id, App.Current.User.Id);
                if (response?.IsSuccessStatusCode == true)
                {
                    var selected = AllCategories.FirstOrDefault(p => p.Id == id);
                    if (!Items.Contains(selected))
                    {
                        // Adding builds a new sorted list and assigns it to Items, so references
                        // to the old list do not see the new entry.
                        Items = Items.Concat(new[] { selected }).OrderBy(p => p.Node).ToList();
                    }
                }
                return response;
            }
            catch (Exception e)
            {
                App.Current.LogError(e);
            }
            return null;
        }

        /// <summary>
        /// Returns the response as received, or null after a logged exception.
        /// </summary>
        public async Task<ApiResponse<object>?> RemoveCategorie(Guid id)
        {
            try
            {
                var response = await _profileService.DeleteFavoriteActivity(id, App.Current.User.Id);
                if (response?.IsSuccessStatusCode ?? false)
                {
                    var selected = AllCategories.FirstOrDefault(p => p.Id == id);
                    if (selected != null)
                        Items.Remove(selected);
                }
                return response;
            }
            catch (Exception e)
            {
                App.Current.LogError(e);
            }
            return null;
        }
    }


}
