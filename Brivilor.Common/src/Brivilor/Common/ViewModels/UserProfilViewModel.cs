/*
 * Edits the signed-in user's profile fields: Initialize copies them from App.Current.User, the
 * form changes the bound properties, and TrySave validates them and sends a UserInfo update
 * through the authentication API. After a successful update the token is refreshed through the
 * authentication service. Validation rules for the names and email are registered once per type in
 * the static constructor.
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
using System.Net.Mail;
using Brivilor.Core.Services.Authentication;
using Brivilor.Common.Extensions;

namespace Brivilor.Common.ViewModels
{

    /// <summary>
    /// UserProfilViewModel
    /// 
    /// Manage View Model for user profil management screen
    /// </summary>
    public class UserProfilViewModel : BaseViewModel
    {
        private IRefitAuthent _userService;
        private IAuthenticationService _authenticationService;

        public string? Civilite
        { get; set; }
        public string Lastname
        { get; set; }
        public string Firstname
        { get; set; }
        public DateTime? BirthDate
        { get; set; }
        public string? PhoneNumber
        { get; set; }
        public string Email
        { get; set; }

        // Register validators
        static UserProfilViewModel()
        {
            RegisterValidators();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public UserProfilViewModel(IRefitAuthent userService, IAuthenticationService authenticationService)
        {
            _userService = userService;
            _authenticationService = authenticationService;
        }
        /// <summary>
        /// Public field listing the names of the CiviliteEnum members, ordered by their underlying
        /// values, as the choices for Civilite.
        /// </summary>
        public string[] Civilities = Enum.GetNames(typeof(Services.Authentication.Enum.CiviliteEnum));

        /// <summary>
        /// Initialize view model
        /// </summary>
        /// <returns>Async task run to initialize</returns>
        public Task Initialize()
        {
            // With no current user every field is set to null, leaving the required Lastname,
            // Firstname and Email fields empty for validation on save.
            var user = App.Current.User;

            Civilite = user?.Gender;
            Lastname = user?.FamilyName;
            Firstname = user?.GivenName;
            BirthDate = user?.Birthdate;
            PhoneNumber = user?.PhoneNumber;
            Email = user?.Email;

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
                // Null is returned when validation fails, when the app is offline after raising
                // the network-required notice, and when an exception is caught.
                if (!Validate(force: true))
                {
                    return null;
                }

                if (!App.Current.IsOnline)
                {
                    App.Current.RaiseNetworkRequired();
                    return null;
                }

                // Civilite, birth date and phone number are sent as they are even when null, since
                // no validation rules cover them.
                var result = await _userService.UpdateUser(
                       new UserInfo
                       {
                           Gender = Civilite,
                           LastName = Lastname,
                           FirstName = Firstname,
                           UserEmail = Email,
                           BirthDate = BirthDate,
                           PhoneNumber = PhoneNumber,
                       }
                  );

                // The token is refreshed only on a success status; an error response is still
                // returned to the caller unchanged, and an exception thrown by the refresh falls
                // into the catch and yields null even though the update succeeded.
                if(result?.IsSuccessStatusCode == true)
                {
                    await _authenticationService.RefreshToken(App.Current.PreferencesManager);
                }

                return result;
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
            FluentValidation.CreateDescriptor<UserProfilViewModel>(descriptor =>
            {
                // Only Lastname, Firstname and Email are validated; Email gets both a required
                // rule and a format rule.
                descriptor.AddRules(m => m.Lastname).Required("Validation.UserProfil.Lastname.Required")
                    .AddRules(m => m.Firstname).Required("Validation.UserProfil.Firstname.Required")
                    .AddRules(m => m.Email).Required("Validation.UserProfil.Email.Required")
                    .AddRules(m => m.Email).Email("Validation.UserProfil.Email.InvalidFormat")
                    ;
            });
        }
    }

}
