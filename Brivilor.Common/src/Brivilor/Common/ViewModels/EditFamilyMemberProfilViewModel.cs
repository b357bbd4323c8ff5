/*
 * Edits a profile's favorite categories and addresses through the profile services. Initialize
 * must run first, because it loads the category list and the profile that every other method reads
 * through AllCategories and Profil. Each change goes to the server first, and Profil is updated
 * only after the server reports success. SaveAddress chooses between editing and adding by whether
 * the address already has an Id.
 */
using Brivilor.Common.Helpers;
using Brivilor.Common.Models.Brivilor;
using Brivilor.Common.Services.GlobalApi;
using Brivilor.Core;
using Refit;

namespace Brivilor.Common.ViewModels;

public class EditFamilyMemberProfilViewModel
{
    private ProfileService _profileService;
    private IRefitProfileService _refitProfileService;
    public IEnumerable<Categorie> AllCategories { get; set; }
    public UserProfil Profil { get; set; }

    public EditFamilyMemberProfilViewModel(ProfileService profileService, IRefitProfileService refitProfileService)
    {
        _profileService = profileService;
        _refitProfileService = refitProfileService;
    }

    public async Task Initialize(Guid profilId)
    {
        AllCategories = await CategoryHelper.GetAllCategories();
        var result = await _profileService.GetProfilUser(profilId);
        Profil = result;
    }

    /// <summary>
    /// Returns the raw response so the caller can inspect it, or null if the call throws.
    /// </summary>
    public async Task<ApiResponse<object>> AddCategorie(Guid id)
    {
        try
        {
            var response = await _refitProfileService.AddNewFavoriteActivity(id, Profil.Id);
            if (response?.IsSuccessStatusCode == true)
            {
                var cat = AllCategories.FirstOrDefault(p => p.Id == id);
                // This skips a category the profile already has. The list is rebuilt and ordered
                // by Node instead of being appended in place.
                if (!Profil.Categories.Contains(cat))
                {
                    Profil.Categories = Profil.Categories.Concat(new[] { cat }).OrderBy(p => p.Node).ToList();
                }
            }
            return response;
        }
        catch (Exception ex)
        {
            App.Current.LogError(ex);
        }

        return null;
    }

    public async Task<ApiResponse<object>> RemoveCategorie(Guid id)
    {
        try
        {
            var response = await _refitProfileService.DeleteFavoriteActivity(id, Profil.Id);
            if (response?.IsSuccessStatusCode ?? false)
            {
                var cat = AllCategories.FirstOrDefault(p => p.Id == id);
                if (cat != null)
                {
                    Profil.Categories.Remove(cat);
                }
            }
            return response;
        }
        catch (Exception ex)
        {
            App.Current.LogError(ex);
        }

        return null;
    }

    /// <summary>
    /// The new address has an empty Id, which SaveAddress treats as new.
    /// </summary>
    public Address CreateAddress()
    {
        return new Address
        {
            ProfileId = Profil.Id,
        };
    }

    public Task<bool> SaveAddress(Address address)
    {
        // An empty Id, such as one from CreateAddress, is added as a new address. Any other Id is
        // treated as an existing address and edited.
        return address.Id != Guid.Empty ? EditAddress(address) : AddAddress(address);
    }

    public async Task<bool> AddAddress(Address address)
    {
        try
        {
            if (address == null)
            {
                return false;
            }

            bool success = await _profileService.AddNewFavoriteAddress(address);
            if (success)
            {
                // Profil.Address may be null before the first address exists, so an empty list is
                // used as the base. The new address is added and the list is sorted by Name.
                Profil.Address = (Profil.Address ?? new List<Address>()).Concat(new[] { address }).OrderBy(p => p.Name).ToList();
            }

            return success;
        }
        catch (Exception ex)
        {
            App.Current.LogError(ex);
        }

        return false;
    }

    /// <summary>
    /// Editing is a delete followed by an add, not an in-place update. If the delete fails, nothing
    /// is added and false is returned.
    /// </summary>
    public async Task<bool> EditAddress(Address address)
    {
        try
        {
            bool response = await RemoveAddress(address.Id);
            if (response)
            {
                // The Id is cleared so AddAddress sends this address as a new one.
                address.Id = Guid.Empty;
                response = await AddAddress(address);
            }

            return response;
        }
        catch (Exception ex)
        {
            App.Current.LogError(ex);
        }

        return false;
    }

    public async Task<bool> RemoveAddress(Guid id)
    {
        try
        {
            bool success = await _profileService.DeleteFavoriteAddress(id, Profil.Id);
            if (success)
            {
                var cat = Profil.Address.FirstOrDefault(p => p.Id == id);
                if (cat != null)
                {
                    Profil.Address.Remove(cat);
                }
            }

            return success;
        }
        catch (Exception ex)
        {
            App.Current.LogError(ex);
        }

        return false;
    }

}
