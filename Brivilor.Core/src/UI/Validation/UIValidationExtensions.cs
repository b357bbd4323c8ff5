/*
 * Converts validation outcomes, either a nullable boolean or a set of results, into the three-way
 * UI validation state.
 */
using System.Collections.Generic;
using System.Linq;
using Brivilor.Core.Validation;

namespace Brivilor.Core.UI.Validation {
    public static class UIValidationExtensions {

        /// <summary>
        /// null gives Unknow, false gives Invalid and true gives Valid.
        /// </summary>
        public static UIValidationState FromBoolean(bool? value) {
            if (!value.HasValue) return UIValidationState.Unknow;
            return !value.Value ? UIValidationState.Invalid : UIValidationState.Valid;
        }
        /// <summary>
        /// Any failure gives Invalid; otherwise a non-empty list gives Valid and an empty one gives
        /// Unknow.
        /// </summary>
        public static UIValidationState ToUIValidationState(this IEnumerable<IValidationResult> results) {
            if (results.GetErrors().Count() > 0) return UIValidationState.Invalid;
            return results.Count() > 0 ? UIValidationState.Valid : UIValidationState.Unknow;
        }
    }
}
