/*
 * Confirms a user's email by sending UserId and Code, both required by rules registered once in
 * the static constructor, to the authentication API. When the server accepts the code and a user
 * is signed in, the token is refreshed through the authentication service before the response is
 * returned. Validation failures and any exception, including one from the refresh, give null.
 */
using Brivilor.Core;
using Brivilor.Core.Bindable;
using Brivilor.Core.Extensions;
using Brivilor.Core.Services.Authentication;
using Brivilor.Core.Validation;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Brivilor.Common.Extensions;
using Brivilor.Common.Services.Authentication;

namespace Brivilor.Common.ViewModels.Detail
{
    public class EmailValidationViewModel : BaseViewModel
    {
        private IRefitAuthent refitAuthent;
        private IAuthenticationService authenticationService;

        public string UserId { get; set; }
        public string Code { get; set; }

        static EmailValidationViewModel() => RegisterValidators();

        public EmailValidationViewModel(IRefitAuthent refitAuthent, IAuthenticationService authenticationService)
        {
            this.refitAuthent = refitAuthent;
            this.authenticationService = authenticationService;
        }
        public async Task<Refit.ApiResponse<object>> TryValidateEmail()
        {
            if (Validate(true))
            {
                try
                {
                    var res = await refitAuthent.ValidationEmail(UserId, Code);
                    App.Current.LogAppCenter($"[EmailValidationViewModel][TryRegister] Try register", new Dictionary<string, string> { { $"IdUser", UserId } });
                    // The refresh runs only for a success status while signed in. It is awaited,
                    // so its effects are in place before the caller sees the response.
                    if (res?.IsSuccessStatusCode == true && App.Current.IsAuthenticated)
                    {
                         // If the refresh throws, the catch below returns null even though the
                         // validation itself succeeded.
                         await authenticationService.RefreshToken(App.Current.PreferencesManager);
                    }
                    return res;
                }
                catch (Exception ex)
                {
                    App.Current.LogError(ex);
                }
            }
            // Null means validation failed or an exception was caught.
            return null;
        }

        private static void RegisterValidators()
        {
            FluentValidation
            .CreateDescriptor<EmailValidationViewModel>(descriptor => descriptor

                .AddRules(m => m.UserId).Required("Validation.EmailValidation.UserId.Required").Descriptor()
                .AddRules(m => m.Code).Required("Validation.EmailValidation.Code.Required").Descriptor()
            );
        }
        /// <summary>
        /// Clears both values so the view model can be used again.
        /// </summary>
        public void Reset()
        {
            UserId = null;
            Code = null;
        }
    }
}
