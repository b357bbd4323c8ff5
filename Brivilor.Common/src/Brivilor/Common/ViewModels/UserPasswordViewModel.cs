/*
 * Holds the old, new and confirmation passwords for a change-password form, validates them with
 * rules registered once per type in the static constructor, and sends them to the authentication
 * API. TrySave is the only path to the server: it validates, checks connectivity, then posts a
 * ChangePassword request for the current user.
 */
using Brivilor.Core;
using Brivilor.Core.Bindable;
using Brivilor.Core.Extensions;
using Brivilor.Core.Models.Authentication;
using Brivilor.Core.Validation;
using System;
using System.Threading.Tasks;

using Brivilor.Common.Services.Authentication;
using Microsoft.Extensions.Logging;
using Refit;

namespace Brivilor.Common.ViewModels
{

    /// <summary>
    /// UserPasswordViewModel
    /// 
    /// Manage View Model for user password management screen
    /// </summary>
    public class UserPasswordViewModel : BaseViewModel
    {
        private IRefitAuthent _userService;

        public string Password
        {
            get; set;
        }
        public string PasswordConfirmation
        {
            get;
            set;
        }
        public string OldPassword
        { 
            get; 
            set;
        }
        // Register validators
        static UserPasswordViewModel()
        {
            // The static constructor runs once before the type is first used, so the descriptor is
            // registered a single time for the type rather than once per instance.
            RegisterValidators();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public UserPasswordViewModel(IRefitAuthent userService)
        {
            _userService = userService;
        }

        /// <summary>
        /// Initialize view model
        /// </summary>
        /// <returns>Async task run to initialize</returns>
        public Task Initialize()
        {
            return Task.CompletedTask;
        }


        /// <summary>
        /// Try to save the user
        /// </summary>
        /// <returns></returns>
        public async Task<ApiResponse<string>> TrySave()
        {
            try
            {
                // TrySave returns null for failed validation, offline state and a caught exception
                // alike, so a caller can only tell these apart from a real API response, which may
                // itself carry an error status.
                if (!Validate(force: true))
                {
                    return null;
                }

                if (!App.Current.IsOnline)
                {
                    App.Current.RaiseNetworkRequired();
                    return null;
                }

                // The user id is read from App.Current.User at call time and sent as a string.
                return await _userService.ChangePassword(
                       new ChangePassword
                       {
                           UserId = App.Current.User.Id.ToString(),
                           OldPassword = OldPassword,
                           NewPassword = Password,
                           ConfirmPassword = PasswordConfirmation
                       }
                  );
            }
            catch (Exception ex)
            {
                App.Current.LogError(ex);
            }

            return null;
        }

        // Register validators
        private static void RegisterValidators()
        {
            // User profil validation
            FluentValidation.CreateDescriptor<UserPasswordViewModel>(descriptor =>
            {
                // Password has two rules, required and a format check; the Compare call is chained
                // after the PasswordConfirmation rules and uses Password as the value to compare
                // against.
                descriptor
                    .AddRules(m => m.OldPassword).Required("Validation.UserProfil.OldPassword.Required")
                    .AddRules(m => m.Password).Required("Validation.UserPassword.Password.Required")
                    .AddRules(m => m.Password).Password("Validation.UserPassword.Password.InvalidFormat")
                    .AddRules(m => m.PasswordConfirmation).Required("Validation.UserPassword.PasswordConfirmation.Required")
                    .Compare(model => model.Password, "Validation.UserProfil.PasswordConfirmation.MustMatch");
            });
        }
    }

}
