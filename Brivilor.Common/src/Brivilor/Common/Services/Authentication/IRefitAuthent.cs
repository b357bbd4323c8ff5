/*
 * Refit client for the authentication server, covering token login, registration, email
 * confirmation, password reset, an Apple sign-in callback, user info and account changes. Each
 * call returns a Refit ApiResponse, so a failing HTTP status comes back to the caller as a status
 * to inspect, not as a thrown exception. Calls declared with the "Authorization: Bearer" header
 * name only the scheme in their attribute. Calls without that header, such as login, registration
 * and password reset, are made without a signed-in user.
 */
using Brivilor.Core.Models.Authentication;
using Refit;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Brivilor.Common.Services.Authentication
{
    public interface IRefitAuthent
    {
        /// <summary>
        /// Posts the dictionary as a form-urlencoded body to the OpenID Connect token endpoint and
        /// returns the raw response body as a string. Reading the token out of that string is left
        /// to the caller.
        /// </summary>
        [Post("/connect/token")]
        Task<ApiResponse<string>> Login([Body(BodySerializationMethod.UrlEncoded)] Dictionary<string, object> data, System.Threading.CancellationToken cancellationToken = default);

        /// <summary>
        /// email has no placeholder in the route, so Refit sends it as a query value. The result is
        /// the server's yes or no answer.
        /// </summary>
        [Get("/Registration/IfExist?email")]
        Task<ApiResponse<bool>> UserExists(string email, System.Threading.CancellationToken cancellationToken = default);

        [Post("/Registration/Internal")]        
        Task<ApiResponse<object>> CreateUser([Body] UserRegistrationModel user, System.Threading.CancellationToken cancellationToken = default);

        [Post("/Registration/ResendCheckEmailAsync")]
        [Headers("Authorization: Bearer", "Content-Type: application/json; charset=UTF-8")]
        Task<ApiResponse<object>> ResendValidationEmail(System.Threading.CancellationToken cancellationToken = default);

        /// <summary>
        /// QueryUriFormat Unescaped writes userId and code into the URL as given. A code that is
        /// already percent-encoded is therefore not encoded a second time.
        /// </summary>
        [Post("/Registration/ConfirmEmail?userId={userId}&code={code}")]
        [QueryUriFormat(UriFormat.Unescaped)]
        Task<ApiResponse<object>> ValidationEmail(string userId, string code, System.Threading.CancellationToken cancellationToken = default);

        [Post("/Registration/ForgottenPassword?userMail")]
        Task<ApiResponse<object>> ForgottenPassword(string userMail, System.Threading.CancellationToken cancellationToken = default);

        /// <summary>
        /// Only the new password goes in the serialized body. userId and code stay in the unescaped
        /// query, as in ValidationEmail.
        /// </summary>
        [Post("/Registration/ResetPassword?userId={userId}&code={code}")]
        [QueryUriFormat(UriFormat.Unescaped)]
        Task<ApiResponse<object>> ValidationChangePassword(string userId, string code, [Body(BodySerializationMethod.Serialized)] string password, System.Threading.CancellationToken cancellationToken = default);

        /// <summary>
        /// The form data is urlencoded like Login. redirect is not in the route, so it is appended
        /// as a query parameter and defaults to true.
        /// </summary>
        [Post("/SigninMobile/appleBack")]
        Task<ApiResponse<string>> AppleBackForMobile([Body(BodySerializationMethod.UrlEncoded)] Dictionary<string, object> data, bool redirect = true, System.Threading.CancellationToken cancellationToken = default);

        /// <summary>
        /// Calls the OpenID Connect user info endpoint and keeps the reply as an unparsed string.
        /// </summary>
        [Get("/connect/userinfo")]
        [Headers("Authorization: Bearer")]
        Task<ApiResponse<string>> GetUsertInfo(System.Threading.CancellationToken cancellationToken = default);

        [Post("/AccountManagement/Update")]
        [Headers("Authorization: Bearer", "Content-Type: application/json; charset=UTF-8")]
        Task<ApiResponse<string>> UpdateUser([Body(BodySerializationMethod.Serialized)] UserInfo User, System.Threading.CancellationToken cancellationToken = default);

        [Post("/AccountManagement/ChangePassword")]
        [Headers("Authorization: Bearer", "Content-Type: application/json; charset=UTF-8")]
        Task<ApiResponse<string>> ChangePassword([Body(BodySerializationMethod.Serialized)] ChangePassword password, System.Threading.CancellationToken cancellationToken = default);

        /// <summary>
        /// The JSON body holds only the Guid of the new image, not the image bytes.
        /// </summary>
        [Post("/AccountManagement/UpdateAvatar")]
        [Headers("Authorization: Bearer", "Content-Type: application/json; charset=UTF-8")]
        Task<ApiResponse<string>> ChangeProfilImage([Body(BodySerializationMethod.Serialized)] System.Guid newImageId, System.Threading.CancellationToken cancellationToken = default);

    }
}
