using Brivilor.Common.Models.Brivilor;
using Brivilor.Common.Services.GlobalApi;
using Brivilor.Core;
using Brivilor.Core.Bindable;
using Brivilor.Core.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Brivilor.Core.Models.Authentication;
using Microsoft.Extensions.Logging;
using Refit;

namespace Brivilor.Common.ViewModels
{
    /// <summary>
    /// UserFamilyViewModel
    /// 
    /// Manage View Model for family members list screen
    /// 
    /// </summary>
    public class UserFamilyViewModel
    {

        private IRefitProfileService _profileService;

        public Guid? FamilyId { get; set; }

        public RangeObservableCollection<UserProfil> Items { get; } = new RangeObservableCollection<UserProfil>();

        // Constructor

        public UserFamilyViewModel(IRefitProfileService profileService)
        {
            _profileService = profileService;
        }

        /// <summary>
        /// Initialize view model
        /// </summary>
        /// <returns>Async task run to initialize</returns>
        public async Task Initialize()
        {
            // Members are sorted by first name, then last name; a null response or null content
            // leaves items null rather than empty.
            var items = (await _profileService.GetFamilyProfiles())?.Content?
                .OrderBy(p => p.FirstName)
                .ThenBy(p => p.LastName)
            .ToArray();
            // The family id is taken from the first member that carries one, so a family with no
            // members falls back to the per-user lookup below.
            FamilyId = items?.FirstOrDefault(p => p.FamilyId != null)?.FamilyId;
            if (FamilyId == null)
            {
                // Second call, keyed by the current user id, is needed when the list is empty or
                // no member has a family id yet.
                var family = await _profileService.GetFamilyProfiles(App.Current.User.Id);
                FamilyId = family?.Content?.FamilyId;
            }
            // Items are replaced as a whole; items may be null here when the service returned no
            // content.
            Items.SetItems(items!);
        }

        /// <summary>
        /// Create profil
        /// </summary>
        /// <returns></returns>
        public UserProfil CreateFamilyMember()
        {
            // A new member starts with an empty Id, which SaveFamilyMember reads as "not yet
            // saved" and routes to AddFamilyMember.
            return new UserProfil
            {
                FamilyId = FamilyId
            };
        }

        /// <summary>
        /// Try to save profil
        /// </summary>
        /// <param name="profil">profil to save</param>
        /// <returns></returns>
        public Task<SaveResult<UserProfil>> SaveFamilyMember(UserProfil profil)
        {
            // Guid.Empty is the only marker of a new profile; any other id is sent as an edit.
            return profil.Id != Guid.Empty
                ? EditFamilyMember(profil)
                : AddFamilyMember(profil);
        }

        /// <summary>
        /// Try to save profil
        /// </summary>
        /// <param name="profil">profil to save</param>
        /// <returns></returns>
        public async Task<SaveResult<UserProfil>> AddFamilyMember(UserProfil profil)
        {
            try
            {
                if (profil == null)
                {
                    return SaveResult<UserProfil>.Failed();
                }

                // A null response or a non-success status yields a failed result.
                var response = await _profileService.AddNewProfil(profil);
                if (response?.IsSuccessStatusCode != true)
                {
                    return SaveResult<UserProfil>.Failed();
                }
                if (response?.IsSuccessStatusCode == true && response.Content != null)
                {
                    // The whole list is reloaded so the new member appears in its sorted place and
                    // FamilyId is set if this was the first member.
                    await Initialize();
                    var id = response.Content.Id;
                    // Returns the server's copy of the new member when the reload contains it,
                    // otherwise the profile that was sent.
                    profil = Items.FirstOrDefault(p => p.Id == id) ?? profil;
                }

                // Success is returned only when the status code was a success; a null profile,
                // a missing response, an error status or an exception yields Failed.
                return SaveResult<UserProfil>.Successs(profil);
            }
            catch (Exception ex)
            {
                App.Current.LogError(ex);
            }

            return SaveResult<UserProfil>.Failed();
        }

        /// <summary>
        /// Try to save profil
        /// </summary>
        /// <param name="profil">profil to save</param>
        /// <returns></returns>
        public async Task<SaveResult<UserProfil>> EditFamilyMember(UserProfil profil)
        {
            try
            {
                var response = await _profileService.EditNewProfil(profil);
                // Unlike AddFamilyMember, a non-success status here yields IsSuccess false, and
                // Items is not reloaded.
                var isSuccess = response?.IsSuccessStatusCode == true;

                return new SaveResult<UserProfil>
                {
                    IsSuccess = isSuccess,
                    Result = profil
                };
            }
            catch (Exception ex)
            {
                App.Current.LogError(ex);
            }

            return SaveResult<UserProfil>.Failed();
        }

        /// <summary>
        /// Try to delete family profile
        /// </summary>
        /// <param name="id">Id of profile to remove</param>
        /// <returns>Boolean which is True if the profile has been removed, False otherwise</returns>
        public async Task<bool> RemoveFamilyMember(Guid id)
        {
            try
            {
                var response = await _profileService.DeleteFamilyProfile(id);
                if (response?.IsSuccessStatusCode == true)
                {
                    // The local list is only changed after the server confirms the delete; a
                    // missing id in Items is ignored.
                    var profile = Items.FirstOrDefault(p => p.Id == id);
                    if (profile != null)
                    {
                        Items.Remove(profile);
                    }
                }

                // An exception is logged and reported as false, the same as a failed status.
                return response?.IsSuccessStatusCode == true;
            }
            catch (Exception ex)
            {
                App.Current.LogError(ex);
            }

            return false;
        }
    }

}
