/*
 * Keeps the current user's saved addresses in an observable collection sorted by name. Initialize
 * reloads them only when the signed-in user differs from the one loaded last, and Reload replaces
 * the whole collection from the profile service. Saving chooses add or edit from the address id,
 * and an edit is done as an add followed by a delete of the old id. Initialize and Reload log and
 * rethrow failures, while add, edit and remove log them and return false.
 */
using Microsoft.Extensions.Logging;
using Brivilor.Common.Models.Brivilor;
using Brivilor.Common.Services.GlobalApi;
using Brivilor.Core.Models;
using Brivilor.Core.Validation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Brivilor.Common.ViewModels
{
    public class UserAddressesViewModel
    {
        private ProfileService _profileService;
        /// <summary>
        /// Id of the user whose addresses were loaded last; null before the first Initialize, so
        /// the first call always reloads.
        /// </summary>
        private Guid? _initUserId;

        public RangeObservableCollection<Address> Items { get; } = new RangeObservableCollection<Address>();

        public UserAddressesViewModel(ProfileService profileService)
        {
            _profileService = profileService;
        }

        public async Task Initialize()
        {
            try
            {
                App.Current.LogDebug($"UserAddressesViewModel: Starting Initialize...");
                
                if (_initUserId != App.Current.User.Id)
                {
                    App.Current.LogDebug($"UserAddressesViewModel: User ID changed, reloading addresses...");
                    await Reload().ConfigureAwait(false);
                }

                // Recorded only after a successful reload; a failed Initialize rethrows first, so
                // the next call tries again.
                _initUserId = App.Current.User.Id;
                App.Current.LogDebug($"UserAddressesViewModel: Initialize completed successfully.");
            }
            catch (Exception e)
            {
                App.Current.LogError(e, $"UserAddressesViewModel: Initialize encountered an error: {e.Message}");
                throw;
            }
        }

        public async Task Reload()
        {
            try
            {
                // The list is sorted by Name and the collection replaced in one SetItems call.
                var items = (await _profileService.GetFavoriteAddress(App.Current.User.Id, true)).OrderBy(p => p.Name).ToArray();
                
                Items.SetItems(items);
            }
            catch (Exception e)
            {
                App.Current.LogError(e, $"UserAddressesViewModel: Reload encountered an error: {e.Message}");
                throw;
            }
        }


        public Address CreateAddress()
        {
            // Id stays Guid.Empty, so SaveAddress sends a new address to AddAddress.
            return new Address() { ProfileId = App.Current.User.Id };
        }

        public Task<bool> SaveAddress(Address address)
        {
            // A non-empty id marks an existing address to edit.
            if (address.Id != Guid.Empty)
                return EditAddress(address);
            return AddAddress(address);
        }

        public async Task<bool> AddAddress(Address address)
        {
            try
            {
                if (address == null)
                    return false;

                bool result = await _profileService.AddNewFavoriteAddress(address);
                if (result)
                {
                    // After a successful add the whole list is reloaded; if that reload throws,
                    // the exception is caught below and false is returned although the add went
                    // through.
                    await Reload();
                }
                return result;
            }
            catch (Exception e)
            {
                App.Current.LogError(e);
            }
            return false;
        }

        public async Task<bool> EditAddress(Address address)
        {
            try
            {
                // Editing is add-then-delete; if the add fails the old address is kept, its id is
                // restored and the edit returns false.
                var oldId = address.Id;
                // With an empty id the address is sent as new.
                address.Id = Guid.Empty;
                bool result = await AddAddress(address);
                if (result)
                {
                    // The result is then the delete result; a failed delete returns false with
                    // both the new and the old address saved.
                    result = await RemoveAddress(oldId);
                }
                else
                {
                    address.Id = oldId;
                }
                return result;
            }
            catch (Exception e)
            {
                App.Current.LogError(e);
            }
            return false;
        }

        public async Task<bool> RemoveAddress(Guid id)
        {
            try
            {
                bool result = await _profileService.DeleteFavoriteAddress(id, App.Current.User.Id);
                if (result)
                {
                    // Removal updates the collection locally, without a reload.
                    var item = Items.FirstOrDefault(p => p.Id == id);
                    if (item != null)
                        Items.Remove(item);
                }
                return result;
            }
            catch (Exception e)
            {
                App.Current.LogError(e);
            }
            return false;
        }


    }
}
