using System;
using System.Collections.Generic;
using System.Linq;

namespace Brivilor.Core.Helpers {
    /// <summary>
    /// Utilitaires pour la gestion des urls
    /// </summary>
    public static class UrlHelper {

        /// <summary>
        /// Concatène une url de base avec le reste des composants d'url.
        /// </summary>
        /// <remarks>
        /// La méthode gère automatiquement l'ajout ou la suppression des caractères de séparateurs d'urls.
        /// </remarks>
        /// <param name="baseUrl">Url de base</param>
        /// <param name="urlComponents">Composants d'urls</param>
        public static string CombineUrl(string baseUrl, params string[] urlComponents) {
            // Exactly one slash goes between parts: a missing one is added, and a part's leading
            // slash is dropped. Null or empty parts are skipped. Example: ("a/", "/b", "c") gives
            // "a/b/c".
            var result = baseUrl;
            if (urlComponents != null) {
                foreach (var c in urlComponents) {
                    if (!string.IsNullOrEmpty(c)) {
                        if (!result.EndsWith("/", StringComparison.InvariantCultureIgnoreCase)) {
                            result += "/";
                        }

                        if (c.StartsWith("/", StringComparison.InvariantCultureIgnoreCase)) {
                            result += c.Substring(1, c.Length - 1);
                        } else {
                            result += c;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Throws UriFormatException when the string is not an absolute URI.
        /// </summary>
        public static Dictionary<string, string> ParseQuery(string uri) {
            return ParseQuery(new Uri(uri));
        }

        public static Dictionary<string, string> ParseQuery(this Uri uri) {
            if (uri != null) {
                var queryParams = uri.Query;
                if (queryParams.StartsWith("?")) {
                    queryParams = queryParams.Substring(1);
                }
                // Keys are upper-cased and matched case-insensitively. Only the first '=' splits,
                // so "a=b=c" gives A -> "b=c". Values are not URL-decoded, and a repeated key
                // makes ToDictionary throw.
                return queryParams.Split('&').Select(p => {
                    var split = p.Split('=');
                    return new KeyValuePair<string, string>(split[0].ToUpper(), string.Join("=", split.Skip(1).ToArray()));
                }).ToDictionary(p => p.Key, p => p.Value, StringComparer.InvariantCultureIgnoreCase);
            }
            return null;
        }

    }
}
