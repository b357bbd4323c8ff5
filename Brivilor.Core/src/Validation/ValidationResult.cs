/*
 * ValidationResult reports success unless a subclass overrides it, as ValidationError does with
 * failure; MemberNames wraps Field in a one-element array even when Field is null.
 */
using System;

namespace Brivilor.Core.Validation {
    public class ValidationResult : IValidationResult {
        public string Field { get; set; }
        public string RuleKey { get; set; }

        public string[] MemberNames => new[] {Field};
        public virtual bool Success => true;
    }

    public class ValidationError : ValidationResult, IValidationError {
        public string Error { get; set; }
        public Exception Exception { get; set; }
        public override bool Success => false;
    }
}
