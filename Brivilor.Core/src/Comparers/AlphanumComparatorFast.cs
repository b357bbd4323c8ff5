using System.Collections;
using System.Collections.Generic;

namespace Brivilor.Core.Comparers {
    /// <summary>
    /// Comparateur Alpha numérique rapide
    /// </summary>
    public class AlphanumComparatorFast : IComparer<string> {
        /// <summary>
        /// Compares alternating runs of digits and non-digits, one pair at a time. Digit runs
        /// compare by value, so a run of 2 comes before a run of 10.
        /// </summary>
        public int Compare(string x, string y) {
            var s1 = x;
            if (s1 == null) {
                return y == null ? 0 : -1;
            }

            var s2 = y;
            if (s2 == null) {
                return 1;
            }

            var len1 = s1.Length;
            var len2 = s2.Length;
            var marker1 = 0;
            var marker2 = 0;

            // Walk through two the strings with two markers.
            while (marker1 < len1 && marker2 < len2) {
                // Each pass takes one run from each string. A run is every following character
                // that has the same digit-ness as the run's first character.
                var ch1 = s1[marker1];
                var ch2 = s2[marker2];

                // Some buffers we can build up characters in for each chunk.
                var space1 = new char[len1];
                var loc1 = 0;
                var space2 = new char[len2];
                var loc2 = 0;

                // Walk through all following characters that are digits or
                // characters in BOTH strings starting at the appropriate marker.
                // Collect char arrays.
                do {
                    space1[loc1++] = ch1;
                    marker1++;

                    if (marker1 >= len1) {
                        break;
                    }

                    ch1 = s1[marker1];
                } while (char.IsDigit(ch1) == char.IsDigit(space1[0]));

                do {
                    space2[loc2++] = ch2;
                    marker2++;

                    if (marker2 >= len2) {
                        break;
                    }

                    ch2 = s2[marker2];
                } while (char.IsDigit(ch2) == char.IsDigit(space2[0]));

                // If we have collected numbers, compare them numerically.
                // Otherwise, if we have strings, compare them alphabetically.
                var str1 = new string(space1);
                var str2 = new string(space2);

                int result;

                // The comparison is numeric only when both runs are digits. A digit run against a
                // letter run uses string order.
                if (char.IsDigit(space1[0]) && char.IsDigit(space2[0])) {
                    // Digit runs of any length compare by value: fewer significant digits first, then digit by digit.
                    var thisNumericChunk = new string(space1, 0, loc1).TrimStart('0');
                    var thatNumericChunk = new string(space2, 0, loc2).TrimStart('0');
                    result = thisNumericChunk.Length != thatNumericChunk.Length
                        ? thisNumericChunk.Length.CompareTo(thatNumericChunk.Length)
                        : string.CompareOrdinal(thisNumericChunk, thatNumericChunk);
                } else {
                    // string.CompareTo is culture-sensitive, so letter order follows the current
                    // culture.
                    result = str1.CompareTo(str2);
                }

                if (result != 0) {
                    return result;
                }
            }

            // Every compared run was equal, so the shorter string sorts first.
            return len1 - len2;
        }
    }
}
