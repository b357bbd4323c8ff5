using System;

namespace Brivilor.Core.Extensions {
    /// <summary>
    /// Extensions sur les dates
    /// </summary>
    public static class DateExtensions {
        /// <summary>
        /// Permet d'obtenir le nombre d'années entre deux dates
        /// </summary>
        /// <param name="dt">Date à comparer</param>
        /// <param name="compareDate">Date de comparaison</param>
        public static int GetYears(this DateTime dt, DateTime? compareDate = null) {
            // Counts completed years. 2000-05-10 to 2024-05-09 gives 23, and to 2024-05-10 gives
            // 24. Time of day is ignored.
            compareDate ??= DateTime.Now;
            var years = compareDate.Value.Year - dt.Year;
            if (dt.Month > compareDate.Value.Month || (dt.Month == compareDate.Value.Month && dt.Day > compareDate.Value.Day)) {
                years--;
            }
            return years;
        }

    }
}
