/*
 * Signs users in against a token endpoint and keeps the resulting session in app preferences.
 * Password login, token refresh and Apple sign-in each get a token pair through the Refit
 * authentication client and pass it to LoginUserToken. LoginUserToken decodes the JWT with
 * JwtSecurityTokenHandler, stores AccessToken and RefreshToken in App.Current.PreferencesManager
 * and sets App.Current.User. CheckUser reads the stored tokens back, refreshes an expired access
 * token and maps the session to a UserCheck value. Registration checks for an existing user,
 * creates the account, logs in, then creates a profile through the profile client.
 */
using Brivilor.XamarinCore.Configurations;
using Brivilor.Core.Models.Authentication;
using Brivilor.Core.Services.Authentication;
using Brivilor.Core.Services.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Schema;
using Refit;
using Brivilor.Core;
using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using System.Net;
using System.Security.Claims;
using System.Threading;
using System.Threading.Tasks;
using Brivilor.Auth.External;
using Brivilor.Auth.External.Configurations;
using Brivilor.Common.Models.Brivilor;
using Brivilor.Common.Services.GlobalApi;

namespace Brivilor.Common.Services.Authentication
{
    /// <summary>
    /// Keeps no session state in its own fields. Tokens, the serialized user and the current user
    /// all live in App.Current, so the methods here talk to each other through those preference
    /// keys and not through instance data.
    /// </summary>
    public class BrivilorAuthenticationService : IAuthenticationService
    {
        /// <summary>
        /// Supplies the ClientId sent as client_id with both the password grant in Login and the
        /// refresh grant in RefreshToken.
        /// </summary>
        private readonly AuthenticationConfiguration _config;
        /// <summary>
        /// Per-provider settings searched by GetProviderRedirectUrl. The array may be null, and
        /// that method reports a null array as missing configuration.
        /// </summary>
        private readonly AuthConfiguration[] _configProviders;
        /// <summary>
        /// Refit client for the token, user-existence, registration, validation e-mail,
        /// forgotten-password, user-info and Apple endpoints.
        /// </summary>
        private readonly IRefitAuthent _refitAuthent;
        /// <summary>
        /// Refit client used here only to create a profile after registration or Apple sign-in.
        /// </summary>
        private readonly IRefitProfileService _refitProfil;

        /// <summary>
        /// Stores the dependencies as given without checks, so a null config only fails later, when
        /// ClientId is read during a login or refresh.
        /// </summary>
        public BrivilorAuthenticationService(
            AuthenticationConfiguration config,
            AuthConfiguration[] configProviders,
            IRefitAuthent refitAuthent,
            IRefitProfileService refitProfil)
        {
            _config = config;
            _configProviders = configProviders;
            _refitAuthent = refitAuthent;
            _refitProfil = refitProfil;
        }

        /// <summary>
        /// Resolves the redirect URL of one external provider for one mobile platform. The checks
        /// run in order: platform name, presence of configuration, provider lookup, then the
        /// platform-specific URL. For example, platform "ios" with a provider that is configured
        /// returns that entry's RedirectUrl.Ios.
        /// </summary>
        public string GetProviderRedirectUrl(string platform, string provider)
        {
            // Only these two exact lowercase strings are accepted, so "Droid" or "android" throws.
            if (platform != "droid" && platform != "ios")
            {
                throw new ArgumentException("platform should be droid or ios");
            }

            if (_configProviders == null)
            {
                throw new ArgumentException("Provider configuration missing");
            }

            // Matching is exact string equality, and the first entry wins if the same provider
            // name appears twice.
            var configProvider = _configProviders.FirstOrDefault(x => x.Provider == provider);
            if (configProvider == null)
            {
                // The message lists every configured provider name, comma separated, so a
                // misspelled provider can be spotted against the real ones.
                throw new ArgumentException($"Provider ({provider}) not configured ({string.Join(", ", _configProviders.Select(p => p.Provider))})");
            }

            // A null RedirectUrl object and a null platform entry both give null here. An empty
            // string is not caught and is returned as is.
            var redirectUrl = platform == "droid" ? configProvider.RedirectUrl?.Android : configProvider.RedirectUrl?.Ios;
            if (redirectUrl == null)
            {
                // This throws a plain Exception, not ArgumentException, so callers that catch only
                // ArgumentException will not handle this case.
                throw new Exception($"Provider ({provider}) configuration missing for platform {platform}");
            }

            return redirectUrl;
        }

        /// <summary>
        /// Performs an OAuth password grant. It posts form fields to the token endpoint, checks the
        /// JSON answer against UserToken's schema, then hands the tokens to LoginUserToken, which
        /// stores them and builds the user.
        /// </summary>
        public async Task<ApiRequest<IUser>> Login(
            string login,
            string password,
            TimeSpan timeoutDelay = default)
        {
            var formDatas = new Dictionary<string, object>
            {
                { "username", login },
                { "password", password },
                { "grant_type", "password" },
                { "client_id", _config.ClientId },
            };

            // A default TimeSpan (zero) means no timeout. Any other value cancels the request
            // after that delay through a new CancellationTokenSource. Every remote method below
            // applies this same rule.
            var cancellationToken = timeoutDelay == default
                ? default(CancellationToken)
                : new CancellationTokenSource(timeoutDelay).Token;

            // IsSuccessStatusCode is false for rejected credentials and for any other HTTP
            // failure, and both get the same incorrect-credentials message.
            var request = new ApiRequest<string>(
                await _refitAuthent.Login(formDatas, cancellationToken));
            if (!request.IsSuccessStatusCode)
            {
                App.Current.LogInfo($"Login ou mot de passe incorrect [login: {login}]");
                return new ApiRequest<IUser>("Login ou mot de passe incorrect", false);
            }

            // The schema is parsed on every call. JObject.Parse throws when the body is not a JSON
            // object, so only a well-formed object reaches the schema check.
            var schema = JSchema.Parse(UserToken.UserTokenJsonSchema);
            if (!JObject.Parse(request.Content).IsValid(schema))
            {
                App.Current.LogInfo("RefreshToken Failed");
                return new ApiRequest<IUser>("RefreshToken Failed", false);
            }

            var userToken = JsonConvert.DeserializeObject<UserToken>(request.Content);
            // refresh keeps its default of false here, so the log line records an authentication,
            // not a refresh.
            return LoginUserToken(userToken.Access_token, userToken.Refresh_token);
        }

        /// <summary>
        /// Create user
        /// </summary>
        public async Task<ApiRequest<IUser>> Create(
            UserRegistrationModel user,
            TimeSpan timeoutDelay = default)
        {
            // Registration runs four remote steps in order: existence check, account creation,
            // password login, then profile creation. The first failure ends the chain, and the
            // profile step depends on the Id that the login step decodes.
            var cancellationToken = timeoutDelay == default
                ? default(CancellationToken)
                : new CancellationTokenSource(timeoutDelay).Token;

            // An HTTP failure of the existence check is reported as a generic error, not as an
            // existing user.
            var isExist = new ApiRequest<bool>(
                await _refitAuthent.UserExists(user.UserName, cancellationToken));
            if (!isExist.IsSuccessStatusCode)
            {
                return new ApiRequest<IUser>("Une erreur s'est produite", false);
            }

            // Reached only after a successful check. Content true means the user name is already
            // taken.
            if (isExist.IsSuccessStatusCode && isExist.Content)
            {
                return new ApiRequest<IUser>("Un utilisateur existe déjà avec cet email", false);
            }

            var response = await _refitAuthent.CreateUser(
                user,
                cancellationToken);
            // A failed account creation returns an empty message.
            if (!response.IsSuccessStatusCode)
            {
                return new ApiRequest<IUser>(string.Empty, false);
            }

            // Logging in with the new credentials also stores the tokens and sets
            // App.Current.User, so the account is signed in before its profile exists. No
            // timeoutDelay is passed to this call.
            var _user = await Login(user.UserName, user.Password);
            if (!_user.IsSuccessStatusCode || _user.Content == null)
            {
                return new ApiRequest<IUser>(string.Empty, false);
            }
            // The profile reuses the user Id decoded from the access token's sub claim and has no
            // family.
            var userModel = new UserProfil();
            userModel.Id = _user.Content.Id;
            userModel.FamilyId = (null);

            // If profile creation fails, the created account and the stored session stay in place.
            // Only the returned result reports the failure.
            var _userProfil = await _refitProfil.AddNewProfil(userModel, cancellationToken:default);
            if (!_userProfil.IsSuccessStatusCode)
            {
                return new ApiRequest<IUser>(string.Empty, false);
            }
            // The result carries the user from the login step but the HTTP metadata of the
            // CreateUser response. A missing status code is reported as 500.
            return new ApiRequest<IUser>(
                _user.Content,
                response.Headers,
                response.ContentHeaders,
                response.IsSuccessStatusCode,
                response.ReasonPhrase,
                response.RequestMessage,
                response.StatusCode ?? HttpStatusCode.InternalServerError,
                response.Version,
                response.Error as ApiException);
        }

        /// <inheritdoc/>
        public async Task<ApiRequest<bool>> UserExists(
            string login,
            TimeSpan timeoutDelay = default)
        {
            // Only wraps the Refit response. Content is true when the login is already registered,
            // which is how Create reads it.
            var cancellationToken = timeoutDelay == default
                ? default(CancellationToken)
                : new CancellationTokenSource(timeoutDelay).Token;

            return new ApiRequest<bool>(
                await _refitAuthent.UserExists(login, cancellationToken));

        }

        /// <inheritdoc/>
        public async Task<ApiRequest<object>> ResendValidationEmail(
            TimeSpan timeoutDelay = default)
        {
            // Takes no login, so only the cancellation token reaches the client. The response is
            // wrapped without being interpreted.
            var cancellationToken = timeoutDelay == default
                ? default(CancellationToken)
                : new CancellationTokenSource(timeoutDelay).Token;

            return new ApiRequest<object>(
                await _refitAuthent.ResendValidationEmail(cancellationToken));

        }

        /// <inheritdoc/>
        public async Task<ApiRequest<object>> ForgottenPassword(
            string login,
            TimeSpan timeoutDelay = default)
        {
            // Wraps the forgotten-password response for the given login without reading its body.
            var cancellationToken = timeoutDelay == default
                ? default(CancellationToken)
                : new CancellationTokenSource(timeoutDelay).Token;

            return new ApiRequest<object>(
                await _refitAuthent.ForgottenPassword(
                    login,
                    cancellationToken));

        }

        /// <inheritdoc/>
        public async Task<ApiRequest<IUser>> RefreshToken(
            string refreshToken,
            TimeSpan timeoutDelay = default)
        {
            // Uses the same token endpoint as Login but with the refresh_token grant, then follows
            // the same schema check and LoginUserToken path.
            var cancellationToken = timeoutDelay == default
                ? default(CancellationToken)
                : new CancellationTokenSource(timeoutDelay).Token;

            var formDatas = new Dictionary<string, object>
            {
                { "refresh_token", refreshToken },
                { "grant_type", "refresh_token" },
                { "client_id", _config.ClientId },
            };
            var responseRefreshToken =
                new ApiRequest<string>(
                    await _refitAuthent.Login(
                    formDatas,
                    cancellationToken));
            // Every refresh failure, whether HTTP or schema, returns the same "RefreshToken
            // Failed" message.
            if (!responseRefreshToken.IsSuccessStatusCode)
            {
                App.Current.LogInfo("RefreshToken Failed");
                return new ApiRequest<IUser>("RefreshToken Failed", false);
            }

            var schema = JSchema.Parse(UserToken.UserTokenJsonSchema);
            if (!JObject.Parse(responseRefreshToken.Content).IsValid(schema))
            {
                App.Current.LogInfo("RefreshToken Failed");
                return new ApiRequest<IUser>("RefreshToken Failed", false);
            }

            var userToken = JsonConvert.DeserializeObject<UserToken>(
                responseRefreshToken.Content);
            // refresh is passed as false, so the log line records a normal authentication.
            return LoginUserToken(
                userToken.Access_token,
                userToken.Refresh_token,
                false);
        }

        /// <inheritdoc/>
        public ApiRequest<IUser> LoginUserToken(
            string accessToken,
            string refreshToken,
            bool refresh = false)
        {
            // user stays null unless the token decodes. A null accessToken therefore gives a
            // successful result with null Content and writes nothing to preferences.
            IUser user = null;
            if (accessToken != null)
            {
                (bool success, string jwtContent) = DecodeAccessToken(accessToken);
                // A failed decode, meaning an expired or unreadable token, returns failure with
                // the TokenError name as the message.
                if (!success)
                {
                    return new ApiRequest<IUser>(jwtContent, false);
                }
                // On success, jwtContent is the token serialized as JSON, which is never a
                // TokenError name, so a decoded token goes on to the else branch.
                if (!string.IsNullOrWhiteSpace(jwtContent))
                {
                    if (jwtContent == TokenError.TokenExpired.ToString()
                        || jwtContent == TokenError.TokenReadingError.ToString())
                    {
                        // TokenException, not checked here
                    }
                    else
                    {
                        // The tokens are stored under the same keys that CheckUser() later reads
                        // back.
                        App.Current.PreferencesManager.SetValue(
                            "AccessToken",
                            accessToken);
                        App.Current.PreferencesManager.SetValue(
                            "RefreshToken",
                            refreshToken);
                        // The token is parsed a second time here to read its claims into an IUser.
                        var userToken = GetUserFromToken(accessToken);
                        App.Current.User = userToken;
                        if (refresh)
                        {
                            App.Current.LogInfo($"User refresh token [login: {userToken.Login}]");
                        }
                        else
                        {
                            App.Current.LogInfo($"User authenticated [login: {userToken.Login}]");
                        }
                        user = userToken;
                    }
                }
            }
            // Success with status OK is returned both when a user was stored and when nothing was
            // decoded.
            return new ApiRequest<IUser>(user, true, HttpStatusCode.OK);
        }

        /// <inheritdoc/>
        public (bool, string) DecodeAccessToken(string accessToken)
        {
            // Returns (true, JSON of the token) when the token is readable and not expired, and
            // (false, TokenError name) otherwise. Exceptions from parsing or serializing are
            // logged and mapped to TokenReadingError.
            try
            {
                var _token = ConvertAccessToken(accessToken);
                App.Current.LogDebug($"[Auth][DecodeAccessToken][ConvertAccessToken] {_token}");
                if (_token != null)
                {
                    // Expiry is judged from ValidTo, the token's exp claim in UTC.
                    if (IfAccessTokenExpired(_token.ValidTo))
                    {
                        return (false, TokenError.TokenExpired.ToString());
                    }
                    App.Current.LogDebug("[Auth][DecodeAccessToken][SerializeObject]");
                    return (true, System.Text.Json.JsonSerializer.Serialize(_token));
                }
                else
                {
                    // ConvertAccessToken returns null for empty input or for a string that
                    // JwtSecurityTokenHandler cannot read.
                    return (false, TokenError.TokenReadingError.ToString());
                }
            }
            catch (Exception ex)
            {
                App.Current.LogError(ex, "Token reading Error", Microsoft.Extensions.Logging.LogLevel.Error);
                return (false, TokenError.TokenReadingError.ToString());
            }
        }

        /// <inheritdoc/>
        public IUser GetUserFromToken(string accessToken)
        {
            // Reads the token without checking its signature or expiry and maps its claims onto a
            // User. Returns null when the token cannot be read.
            var _token = ConvertAccessToken(accessToken);
            if (_token != null)
            {
                // The TryParse result is ignored, so a missing or non-GUID sub claim leaves Id as
                // Guid.Empty.
                Guid.TryParse(
                    _token.Claims
                        .Where(x => x.Type == "sub")
                        .FirstOrDefault()?.Value,
                    out Guid Id);
                // Email is also used as Login in the returned User.
                var Email = _token
                    .Claims
                    .Where(x => x.Type == "email")
                    .FirstOrDefault()?.Value;
                // Only values that bool.TryParse accepts count, such as "true" or "False". A
                // missing claim gives false.
                var EmailConfirmed = bool.TryParse(
                    _token
                        .Claims
                        .Where(x => x.Type == "email_verified")
                        .FirstOrDefault()?.Value,
                    out var emailConfirmed)
                    ? emailConfirmed
                    : false;
                var PhoneNumber = _token
                    .Claims
                    .Where(x => x.Type == "phone_number")
                    .FirstOrDefault()?.Value;
                var PhoneNumberConfirmed = bool.TryParse(
                    _token
                        .Claims
                        .Where(x => x.Type == "phone_number_verified")
                        .FirstOrDefault()?.Value,
                    out var phoneNumConfirmed)
                    ? phoneNumConfirmed
                    : false;
                // Roles and Amr collect every claim of their type into a list, and a missing claim
                // gives an empty list. Single-valued fields take only the first matching claim.
                var Roles = _token
                    .Claims
                    .Where(x => x.Type == "role")
                    .Select(x => x.Value)
                    .ToList();
                var GivenName = _token
                    .Claims
                    .Where(x => x.Type == "given_name")
                    .FirstOrDefault()?.Value;
                var FamilyName = _token
                    .Claims
                    .Where(x => x.Type == "family_name")
                    .FirstOrDefault()?.Value;
                var Name = _token
                    .Claims
                    .Where(x => x.Type == "name")
                    .FirstOrDefault()?.Value;
                var Idp = _token
                    .Claims
                    .Where(x => x.Type == "idp")
                    .FirstOrDefault()?.Value;
                var Amr = _token
                    .Claims
                    .Where(x => x.Type == "amr")
                    .Select(x => x.Value)
                    .ToList();
                var Gender = _token
                    .Claims
                    .FirstOrDefault(x => x.Type == "gender")
                    ?.Value;
                // The picture claim is kept only when it parses as a GUID. Any other value, such
                // as a URL, becomes null.
                Guid? Picture =
                    Guid.TryParse(
                        _token
                            .Claims
                            .Where(x => x.Type == "picture")
                            .FirstOrDefault()?.Value,
                        out var picture)
                        ? picture
                        : null;
                // The birthdate is parsed with the current culture. A missing or unparsable value
                // gives null.
                DateTime? Birthdate =
                    DateTime.TryParse(
                        _token
                            .Claims
                            .FirstOrDefault(x => x.Type == "birthdate")
                            ?.Value ?? string.Empty,
                        out var birthdate)
                        ? birthdate
                        : null;

                return new User()
                {
                    Id = Id,
                    Login = Email,
                    Email = Email,
                    EmailConfirmed = EmailConfirmed,
                    PhoneNumber = PhoneNumber,
                    PhoneNumberConfirmed = PhoneNumberConfirmed,
                    GivenName = GivenName,
                    FamilyName = FamilyName,
                    Name = Name,
                    Idp = Idp,
                    Amr = Amr,
                    Gender = Gender,
                    Birthdate = Birthdate,
                    Picture = Picture,
                    Roles = Roles
                };
            }
            return null;
        }

        /// <inheritdoc/>
        public IUser GetUserFromDecodedToken(
            string decodedAccessToken)
        {
            // Newtonsoft maps JSON properties onto User by name. Null or empty input gives null
            // without attempting to parse.
            return string.IsNullOrEmpty(decodedAccessToken)
                ? null
                : JsonConvert.DeserializeObject<User>(
                    decodedAccessToken);

        }

        /// <inheritdoc/>
        public async Task<UserCheck> CheckUser()
        {
            // Both keys default to the empty string, which the overload below treats as a user who
            // has not registered.
            var accessToken = App.Current.PreferencesManager.GetValue(
                "AccessToken",
                string.Empty);
            var refreshToken = App.Current.PreferencesManager.GetValue(
                "RefreshToken",
                string.Empty);

            return await CheckUser(accessToken, refreshToken);
        }


        /// <inheritdoc/>
        public async Task<UserCheck> CheckUser(
            string accessToken,
            string refreshToken)
        {
            // No stored token means nobody has signed in yet, which is distinct from a token that
            // is present but unreadable (Error).
            if (string.IsNullOrEmpty(accessToken))
            {
                return UserCheck.NotRegistered;
            }

            (bool success, string jwtContent) = DecodeAccessToken(accessToken);

            // Only failures are remapped here. A readable, unexpired token goes straight to
            // building the user.
            if (!success)
            {
                if (string.IsNullOrWhiteSpace(jwtContent))
                {
                    return UserCheck.NotRegistered;
                }
                if (jwtContent == TokenError.TokenReadingError.ToString())
                {
                    // An unreadable stored token is reported as Error and does not trigger a
                    // refresh.
                    return UserCheck.Error;
                }
                else if (jwtContent == TokenError.TokenEmptyOrNull.ToString())
                {
                    return UserCheck.NotRegistered;
                }
                else if (jwtContent == TokenError.TokenExpired.ToString())
                {
                    // An expired access token triggers one refresh with the stored refresh token.
                    // On success, LoginUserToken inside RefreshToken writes the new tokens to
                    // preferences.
                    var refresh = await RefreshToken(refreshToken);
                    if (!refresh.IsSuccessStatusCode)
                    {
                        if (refresh.Message == TokenError.TokenExpired.ToString())
                        {
                            return UserCheck.Expired;
                        }
                        else
                        {
                            return UserCheck.Error;
                        }
                    }
                    // update preference fill with new access token
                    // if refresh is ok, new token is available
                    var newAccessToken = App.Current.PreferencesManager.GetValue("AccessToken", string.Empty);
                    // The refreshed access token is read back from preferences, not taken from the
                    // refresh result.
                    if (newAccessToken == string.Empty)
                    {
                        return UserCheck.NotRegistered;
                    }
                    // The new refresh token also comes from preferences, so UpdateUserPreferences
                    // below writes back the pair that the refresh stored.
                    refreshToken = App.Current.PreferencesManager.GetValue("RefreshToken", string.Empty);
                    accessToken = newAccessToken;
                }
            }

            // The access token used here is either the original token, if it was still valid, or
            // the refreshed one.
            var user = GetUserFromToken(accessToken);

            // Rewrites the tokens, UserJson and App.Current.User on every successful check, so
            // UserJson stays in step with the current token.
            UpdateUserPreferences(accessToken, refreshToken, user);

            // A decoded token without an "email_verified" claim, or with a value bool.TryParse
            // rejects, counts as unconfirmed and yields NotEmailValited.
            return user.EmailConfirmed
                ? UserCheck.Validated
                : UserCheck.NotEmailValited;
        }

        /// <summary>
        /// Writes every session key in one place. With its default arguments it would store null
        /// under each key and clear App.Current.User.
        /// </summary>
        private static void UpdateUserPreferences(
            string accessToken = null,
            string refreshToken = null,
            IUser user = null)
        {
            App.Current.PreferencesManager.SetValue(
                "AccessToken",
                accessToken);
            App.Current.PreferencesManager.SetValue(
                "RefreshToken",
                refreshToken);

            // A null user stores null, not the JSON text "null" that SerializeObject would
            // produce.
            var userJson = user == null ? null : JsonConvert.SerializeObject(user);
            App.Current.PreferencesManager.SetValue("UserJson", userJson);
            App.Current.User = user;

        }

        /// <inheritdoc />
        public async Task<ApiRequest<bool>> GetAppleUser(
            Dictionary<string, object> appleUserInfo,
            TimeSpan timeoutDelay = default)
        {
            // Exchanges Apple sign-in data for a token pair with redirect disabled, then logs in
            // with that pair and creates a profile. Returns true on success.
            var cancellationToken = timeoutDelay == default
                ? default(CancellationToken)
                : new CancellationTokenSource(timeoutDelay).Token;

            var response = new ApiRequest<string>(
                await _refitAuthent.AppleBackForMobile(
                appleUserInfo,
                redirect: false,
                cancellationToken));

            if (!response.IsSuccessStatusCode)
            {
                // The error body is read from the Refit ApiException. A blank body gets the
                // generic Apple error message.
                var contentTmp = response.Error?.Content;
                if (string.IsNullOrWhiteSpace(contentTmp))
                {
                    App.Current.LogInfo("Apple Login failed");
                    return new ApiRequest<bool>(
                        "Erreur de connexion Apple",
                        false);
                }
                var errorSchema = ErrorAuthExterne.ErrorJsonSchema;

                // A body that matches ErrorAuthExterne's schema provides the server's message,
                // which is both logged and returned. JObject.Parse throws if the body is not a
                // JSON object.
                if (JObject.Parse(contentTmp).IsValid(errorSchema))
                {
                    App.Current.LogInfo(JsonConvert.DeserializeObject<ErrorAuthExterne>(contentTmp).message);
                    return new ApiRequest<bool>(
                        JsonConvert.DeserializeObject<ErrorAuthExterne>(contentTmp).message,
                        false);
                }
                App.Current.LogInfo("Apple Login failed");
                return new ApiRequest<bool>(
                    "Erreur de connexion Apple",
                    false);
            }
            // The success body is deserialized directly into UserToken.
            var userToken = JsonConvert.DeserializeObject<UserToken>(
                response.Content);
            var responseUserToken =  LoginUserToken(
                userToken.Access_token,
                userToken.Refresh_token);

            // This fails when the access token is expired or unreadable, and the TokenError name
            // is passed on as the message.
            if (!responseUserToken.IsSuccessStatusCode)
            {
                return new ApiRequest<bool>(
                    responseUserToken.Message,
                    false);
            }

            var user = responseUserToken.Content;

            var userModel = new UserProfil();

            // The profile is keyed by the decoded user Id with no family. Its result is not
            // inspected, so a failed profile call still returns true.
            userModel.Id = user.Id;
            userModel.FamilyId = (null);

            await _refitProfil.AddNewProfil(userModel, cancellationToken:default);

            return new ApiRequest<bool>(
                true,
                response.Headers,
                response.ContentHeaders,
                response.IsSuccessStatusCode,
                response.ReasonPhrase,
                response.RequestMessage,
                response.StatusCode,
                response.Version,
                response.Error);
        }

        /// <inheritdoc />
        public async Task<bool> UserEmailVerified(
            TimeSpan timeoutDelay = default)
        {
            // Asks the user-info endpoint for the current user and reports e-mail confirmation
            // from the answer.
            var cancellationToken = timeoutDelay == default
                ? default(CancellationToken)
                : new CancellationTokenSource(timeoutDelay).Token;

            var request = new ApiRequest<string>(
                await _refitAuthent.GetUsertInfo(
                    cancellationToken));

            // GetUserFromDecodedToken returns null for empty content, so an error response is
            // answered before reading the user.
            if (!request.IsSuccessStatusCode)
            {
                return false;
            }
            // Newtonsoft maps the body onto User by property name, so a body without an
            // EmailConfirmed member yields false.
            return GetUserFromDecodedToken(request.Content).EmailConfirmed;
        }


        /// <param name="accessToken"></param>
        /// <summary>
        /// Decode a base64Url access token to a JwtSecurityToken
        /// </summary>
        /// <returns></returns>
        private JwtSecurityToken ConvertAccessToken(string accessToken)
        {
            // Null or empty input returns null without creating a handler.
            if (!string.IsNullOrEmpty(accessToken))
            {
                var tokenHandler = new JwtSecurityTokenHandler();
                // CanReadToken rejects strings that are not in compact JWT form, so ReadJwtToken
                // is only given a string it can read.
                if (!tokenHandler.CanReadToken(accessToken))
                {
                    return null;
                }
                var readableToken = tokenHandler.ReadJwtToken(accessToken);
                return readableToken;
            }
            return null;
        }

        /// <summary>
        /// A token without an exp claim has ValidTo equal to DateTime.MinValue and counts as
        /// expired. Otherwise the token is expired as soon as ValidTo is earlier than the current
        /// UTC time, with no clock-skew allowance.
        /// </summary>
        private bool IfAccessTokenExpired(DateTime ExpirationSeconde)
        {
            if (ExpirationSeconde == DateTime.MinValue)
            {
                return true;
            }
            if (ExpirationSeconde < DateTime.UtcNow)
            {
                return true;
            }
            return false;
        }
    }
}
