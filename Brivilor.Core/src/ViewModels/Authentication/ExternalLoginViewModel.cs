/*
 * View model for sign-in through an external provider: it forwards provider redirect URLs and
 * Apple user data to the authentication service and, given tokens, logs the user in.
 */
using Brivilor.Core.Bindable;
using Brivilor.Core.Services.Authentication;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Brivilor.Core.ViewModels.Authentication
{
    public class ExternalLoginViewModel : BaseViewModel
    {
        private readonly IAuthenticationService _authenticationService;

        public ExternalLoginViewModel(IAuthenticationService authenticationService)
        {
            _authenticationService = authenticationService;
        }

        public void Login(string accessToken, string refreshToken)
        {
            // The service call is synchronous here, and failures are reported by throwing, not by
            // a return value.
            var authResponse = _authenticationService.LoginUserToken(accessToken, refreshToken);

            if (!authResponse.IsSuccessStatusCode)
            {
                // A non-success status throws with the service's message, and a success without a
                // user throws a fixed message, so SetCurrentUser is reached only with a user.
                throw new Exception(authResponse.Message);
            }

            var user = authResponse.Content;

            if (user == null)
            {
                throw new Exception("Authentification externe échouée");
            }

            App.Current.LogAppCenter("[LoginViewModel][TryConnect] Login success", new Dictionary<string, string>
            {
                ["UserId"] = user.Id.ToString(),
                [nameof(user.Email)] = user.Email
            });

            App.Current.SetCurrentUser(user, true);
        }

        public string GetProviderRedirectUrl(string platform, string provider)
        {
            return _authenticationService.GetProviderRedirectUrl(platform, provider);
        }

        public async Task<Services.Http.ApiRequest<bool>> LoginAppleUser(Dictionary<string, object> appleUserInfo)
        {
            return await _authenticationService.GetAppleUser(appleUserInfo);
        }
    }
}
