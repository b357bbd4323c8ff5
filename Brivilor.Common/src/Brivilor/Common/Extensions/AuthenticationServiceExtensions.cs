using Brivilor.Core.Models.Authentication;
using Brivilor.Core.Services.Authentication;
using Brivilor.Core.Services.Http;
using Brivilor.Core.Services.Preference;

namespace Brivilor.Common.Extensions;

public static class AuthenticationServiceExtensions
{
    /// <summary>
    /// Refreshes the session with the refresh token kept in the preferences.
    /// </summary>
    public static Task<ApiRequest<IUser>> RefreshToken(this IAuthenticationService authenticationService, IPreferencesManager preferencesManager)
    {
        return authenticationService.RefreshToken(preferencesManager.GetValue<string>("RefreshToken", string.Empty));
    }
}
