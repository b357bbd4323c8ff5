/*
 * View model for the email confirmation step. ResendValidationEmail asks the service to send the
 * confirmation mail again. CheckUserEmailValidationStatus tells whether the current user's email
 * is confirmed, asking the server only when the local flag is not set. Its static constructor is
 * empty, so it registers no validators.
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
    public class ResendValidationMailViewModel : BaseViewModel
    {
        private readonly IAuthenticationService _authenticationService;

        static ResendValidationMailViewModel()
        {
        }


        public ResendValidationMailViewModel(IAuthenticationService authenticationService)
        {
            _authenticationService = authenticationService;
            Title = "Validation";
        }



        public async Task<ApiRequest<object>> ResendValidationEmail()
        {
            // Validation failure and being offline both yield a request built from an empty string
            // and false, never null.
            if (!Validate())
                return new ApiRequest<object>(string.Empty, false);
            if (!App.Current.IsOnline)
            {
                App.Current.RaiseNetworkRequired();
                return new ApiRequest<object>(string.Empty, false);
            }

            var response = await _authenticationService.ResendValidationEmail(TimeSpan.FromSeconds(10));
            // Logged after the call whatever its outcome; the key is "Email" and the value is null
            // when no user is set.
            App.Current.LogAppCenter("[ResendValidationMailViewModel][ResendValidationEmail] Resend Email validation", new Dictionary<string, string>
            {
                [nameof(App.Current.User.Email)] = App.Current.User?.Email,
            });
            return response;
        }

        public async Task<bool> CheckUserEmailValidationStatus()
        {
            if (App.Current.User == null)
                return false;

            // A user who is already confirmed returns true without any network call.
            if (App.Current.User.EmailConfirmed)
                return true;

            if (!App.Current.IsOnline)
            {
                App.Current.RaiseNetworkRequired();
                return false;
            }


            var status = await App.Current.CheckUser();

            var isUserChecked = status == UserCheck.Validated;

            // Only a Validated result sets the flag, so later calls answer locally.
            if (isUserChecked)
                App.Current.User.EmailConfirmed = true;

            return isUserChecked;
        }

    }
}
