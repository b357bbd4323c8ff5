namespace Brivilor.Core.Services.Authentication {
    public enum TokenError {
        /// <summary>
        /// timeout is 0 and therefore the default value.
        /// </summary>
        timeout,
        expired,
        invalid,
        /// <summary>
        /// The names the authentication service reports, compared as text.
        /// </summary>
        TokenExpired,
        TokenReadingError,
        TokenEmptyOrNull
    }
}
