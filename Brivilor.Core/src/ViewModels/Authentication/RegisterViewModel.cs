/*
 * View model for account creation from email, password, first name and last name. TryRegister
 * validates, checks connectivity and asks the service whether the email is already taken, and only
 * then sends a registration request. Each failure becomes an ApiRequest rather than null. The
 * static constructor registers the rules for all four fields once per type.
 */
using System;
using System.Collections.Generic;
using ModelsAuthentication = Brivilor.Core.Models.Authentication;
using System.Threading.Tasks;
using Brivilor.Core.Services.Authentication;
using Brivilor.Core.Validation;
using Brivilor.Core.Bindable;
using Microsoft.AppCenter.Analytics;
using Brivilor.Core.Services;
using Brivilor.Core.Services.Http;

namespace Brivilor.Core.ViewModels.Authentication
{
    public class RegisterViewModel : BaseViewModel
    {
        private string _email;
        private string _password;
        private string _Firstname;
        private string _Lastname;
        private readonly IAuthenticationService _authenticationService;

        // NOTE : static constructor is mandatory to register fluent validation rules
        static RegisterViewModel()
        {
            RegisterValidators();
        }

        public string Email
        {
            get => _email;
            set => SetProperty(ref _email, value);
        }

        public string Password
        {
            get => _password;
            set => SetProperty(ref _password, value);
        }

        public string Firstname
        {
            get => _Firstname;
            set => SetProperty(ref _Firstname, value);
        }

        public string Lastname
        {
            get => _Lastname;
            set => SetProperty(ref _Lastname, value);
        }

        public RegisterViewModel(ITranslationService translationService, IAuthenticationService authenticationService)
        {
            _authenticationService = authenticationService;
            Title = translationService.Localize("Title.Registration");
        }

        public void Initialize()
        {
        }

        public async Task<ApiRequest<ModelsAuthentication.IUser>> TryRegister()
        {
            // The cast selects the constructor overload that takes a Refit ApiResponse, so the
            // returned request wraps a null response; the offline branch below does the same.
            if (!Validate())
                return new ApiRequest<ModelsAuthentication.IUser>((Refit.ApiResponse<ModelsAuthentication.IUser>)null);

            if (!App.Current.IsOnline)
            {
                App.Current.RaiseNetworkRequired();
                return new ApiRequest<ModelsAuthentication.IUser>((Refit.ApiResponse<ModelsAuthentication.IUser>)null);
            }

            var userExistResponse = await _authenticationService.UserExists(Email);

            if (!userExistResponse.IsSuccessStatusCode)
            {
                // A failed existence check is tracked through Analytics directly. Every field of
                // that response is then copied into an IUser request with null content, so the
                // caller sees the check's status code and error.
                Analytics.TrackEvent("[RegisterViewModel][TryRegister] Register error", new Dictionary<string, string>
                {
                    [nameof(Email)] = Email,
                });
                return new ApiRequest<ModelsAuthentication.IUser>(
                    null,
                    userExistResponse.Headers,
                    userExistResponse.ContentHeaders,
                    userExistResponse.IsSuccessStatusCode,
                    userExistResponse.ReasonPhrase,
                    userExistResponse.RequestMessage,
                    userExistResponse.StatusCode,
                    userExistResponse.Version,
                    userExistResponse.Error);
            }

            // Only Content equal to true stops registration; the email is then logged, and a
            // request built from a fixed message and false is returned.
            if (userExistResponse.Content == true)
            {
                App.Current.LogAppCenter("[RegisterViewModel][TryRegister] Register error, user with email exist : " + Email);
                return new ApiRequest<ModelsAuthentication.IUser>("Un utilisateur existe déjà avec cet email", false);
            }

            // The form has one password field, so ConfirmPassword repeats Password; the username
            // is the email and the only role is "user".
            var request = new ModelsAuthentication.UserRegistrationModel
            {
                UserName = Email,
                Password = Password,
                ConfirmPassword = Password,
                FirstName = Firstname,
                LastName = Lastname,
                Roles = new[]
                {
                    "user"
                }
            };

            // A failed creation response goes back to the caller unchanged, with nothing logged.
            var authResponse = await _authenticationService.Create(request, TimeSpan.FromSeconds(10));
            if (!authResponse.IsSuccessStatusCode)
            {
                return authResponse;
            }

            // This User is built from the form fields only, not from authResponse, and serves just
            // the success log entry.
            var user = new ModelsAuthentication.User
            {
                Email = Email,
                EmailConfirmed = false,
                Login = Email,
                Roles = new[]
                {
                    "user"
                }
            };
            App.Current.LogAppCenter("[RegisterViewModel][TryRegister] Register success", new Dictionary<string, string>
            {
                ["UserId"] = user.Id.ToString(),
                [nameof(user.Email)] = user.Email
            });

            return authResponse;
        }

        private static void RegisterValidators()
        {
            // Email needs presence and email format, and both names need presence. Password adds a
            // Length rule with minimum 6 and no maximum, plus the password format rule.
            FluentValidation.CreateDescriptor<RegisterViewModel>(descriptor =>
            {
                descriptor.AddRules(m => m.Email).Required("Validation.Users.Email.Required")
                                                 .Email("Validation.Users.Email.Format");
                descriptor.AddRules(m => m.Lastname).Required("Validation.Users.Lastname.Required");
                descriptor.AddRules(m => m.Firstname).Required("Validation.Users.Firstname.Required");
                descriptor.AddRules(m => m.Password).Required("Validation.Users.Password.Required")
                                                    .Length(minLength: 6, invalidMessage: "Validation.Users.Password.Length")
                                                    .Password(invalidMessage: "Validation.Users.Password.Invalid");
            });
        }
    }
}
