/*
 * View model for requesting a forgotten-password email. The address is prefilled from the saved
 * "UserEmail" preference, and its rules (present and in email format) are registered once by the
 * static constructor. SendForgottentPasswordEmail validates, checks connectivity, then calls the
 * service and logs the entered address.
 */
using Brivilor.Core.Bindable;
using Brivilor.Core.Services.Authentication;
using Brivilor.Core.Services.Http;
using Brivilor.Core.Validation;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Brivilor.Core.ViewModels.Authentication
{
    public class SendForgottenPasswordViewModel : BaseViewModel
    {
        private readonly IAuthenticationService _authenticationService;

        // NOTE : static constructor is mandatory to register fluent validation rules
        static SendForgottenPasswordViewModel()
        {
            RegisterValidators();
        }

        private string _eMail;
        public string EMail
        {
            get => _eMail;
            set => SetProperty(ref _eMail, value);
        }


        public SendForgottenPasswordViewModel(IAuthenticationService authenticationService)
        {
            _authenticationService = authenticationService;
            Title = "Mot de passe oublé";
            EMail = App.Current.PreferencesManager.GetValue<string>("UserEmail", string.Empty);
        }


        public async Task<ApiRequest<object>> SendForgottentPasswordEmail()
        {
            // As in the resend flow, failure returns a request built from an empty string and
            // false rather than null, unlike LoginViewModel.TryConnect.
            if (!Validate())
                return new ApiRequest<object>(string.Empty, false);
            if (!App.Current.IsOnline)
            {
                App.Current.RaiseNetworkRequired();
                return new ApiRequest<object>(string.Empty, false);
            }

            // The service gets a 10 second timeout; the entered email is logged after the call
            // whether or not it succeeded, and the response is returned as is.
            var response = await _authenticationService.ForgottenPassword(EMail, TimeSpan.FromSeconds(10));
            App.Current.LogAppCenter("[SendForgottenPasswordViewModel][SendForgottentPasswordEmail] Send email forgot password", new Dictionary<string, string>
            {
                ["Email"] = EMail,
            });
            return response;

        }

        private static void RegisterValidators()
        {
            FluentValidation.CreateDescriptor<SendForgottenPasswordViewModel>(descriptor =>
            {
                descriptor.AddRules(m => m.EMail).Required("Validation.Users.Email.Required")
                                                 .Email("Validation.Users.Email.InvalidFormat");
            });
        }

    }
}
