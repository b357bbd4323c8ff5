using System.Globalization;
using System.Linq;
using System.Text;

namespace Brivilor.Core.Extensions {
    /// <summary>
    /// Extensions sur les chaînes
    /// </summary>
    public static class StringExtensions {
        /// <summary>
        /// Retire les accents : "Équitation" donne "Equitation".
        /// </summary>
        public static string RemoveDiacritics(this string text) {
            if (string.IsNullOrEmpty(text)) {
                return text;
            }
            var chars = text.Normalize(NormalizationForm.FormD)
                .Where(c => CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark);
            return new string(chars.ToArray()).Normalize(NormalizationForm.FormC);
        }
    }
}
