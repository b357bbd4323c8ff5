/*
 * View model for email and password sign-in. Its static constructor registers the Login and
 * Password rules once per type, and the instance constructor prefills Login from the saved
 * "UserEmail" preference. TryConnect checks validation and connectivity before calling the
 * authentication service and logging the outcome.
 */
using Brivilor.Core.Bindable;
using Brivilor.Core.Services.Authentication;
using Brivilor.Core.Validation;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Brivilor.Core.ViewModels.Authentication
{
    public class LoginViewModel : BaseViewModel
    {
        private readonly IAuthenticationService _authenticationService;

        // NOTE : static constructor is mandatory to register fluent validation rules
        static LoginViewModel()
        {
            // Runs before the first instance is created; CreateDescriptor runs the configuration
            // lambda only when no descriptor exists yet for this type, so the rules are added
            // once.
            RegisterValidators();
        }

        private string _login;
        public string Login
        {
            get => _login;
            set => SetProperty(ref _login, value);
        }

        private string _password;
        public string Password
        {
            get => _password;
            set => SetProperty(ref _password, value);
        }

        public LoginViewModel(Services.ITranslationService translationService, IAuthenticationService authenticationService)
        {
            _authenticationService = authenticationService;
            Title = translationService.Localize("Title.Connection");
            // Falls back to an empty string when no email was saved.
            Login = App.Current.PreferencesManager.GetValue<string>("UserEmail", string.Empty);
        }

        public async Task<Services.Http.ApiRequest<Models.Authentication.IUser>> TryConnect()
        {
            // Both early exits return null instead of a response, so callers must check for null
            // before reading IsSuccessStatusCode.
            if (!Validate())
                return null;

            if (!App.Current.IsOnline)
            {
                App.Current.RaiseNetworkRequired();
                return null;
            }
            // On success the log entry is skipped when no user came back; on failure only the
            // entered login is logged; in both cases the response is returned.
            var authResponse = await _authenticationService.Login(Login, Password, TimeSpan.FromSeconds(10));
            if (authResponse.IsSuccessStatusCode)
            {
                if (authResponse.Content != null)
                    App.Current.LogAppCenter("[LoginViewModel][TryConnect] Login success", new Dictionary<string, string>
                    {
                        ["UserId"] = authResponse.Content.Id.ToString(),
                        [nameof(authResponse.Content.Email)] = authResponse.Content.Email
                    });
            }
            else
            {
                App.Current.LogAppCenter("[LoginViewModel][TryConnect] Login error", new Dictionary<string, string>
                {
                    ["Email"] = Login,
                });
            }
            return authResponse;
        }

        private static void RegisterValidators()
        {
            FluentValidation.CreateDescriptor<LoginViewModel>(descriptor =>
            {
                // Login must be present and in email format; Password only has to be present.
                descriptor.AddRules(m => m.Login).Required("Validation.Users.Email.Required")
                                                 .Email("Validation.Users.Email.Format");
                descriptor.AddRules(m => m.Password).Required("Validation.Users.Password.Required");
            });
        }
    }
}
