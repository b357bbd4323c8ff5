/*
 * Builds the results rules return: a success carries the rule's key and field name, and an error
 * adds the message; the context overloads take the field from PropertyName.
 */
namespace Brivilor.Core.Validation.Rules {
    public static class RulesExtensions {
        public static IValidationResult CreateSuccessResult(this IValidationRule rule, IValidationContext context) {
            return rule.CreateSuccessResult(context.PropertyName);
        }

        public static IValidationResult CreateSuccessResult(this IValidationRule rule, string fieldName) {
            return new ValidationResult {
                RuleKey = rule.RuleKey,
                Field = fieldName
            };
        }

        /// <summary>
        /// Errors are ValidationError instances, whose Success is false, and containers use that to
        /// tell them apart from successes.
        /// </summary>
        public static IValidationError CreateErrorResult(this IValidationRule rule, IValidationContext context, string errorMessage) {
            return rule.CreateErrorResult(context.PropertyName, errorMessage);
        }

        public static IValidationError CreateErrorResult(this IValidationRule rule, string fieldName, string errorMessage) {
            return new ValidationError {
                RuleKey = rule.RuleKey,
                Field = fieldName,
                Error = errorMessage
            };
        }
    }
}
