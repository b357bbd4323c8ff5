/*
 * Length rule for string values: null passes, a value of any other type fails, and a string must
 * have a length between MinLength and an optional MaxLength, both inclusive.
 */
namespace Brivilor.Core.Validation.Rules {
    public class LengthValidationRule : BaseValidationRule {
        public int MinLength { get; private set; }
        public int? MaxLength { get; private set; }
        public bool IsRequired { get; private set; }

        public virtual string InvalidLengthMessage { get; set; }

        public override string RuleKey => "_length";

        public LengthValidationRule(int minLength, int? maxLength) {
            MinLength = minLength;
            MaxLength = maxLength;
        }

        protected override bool ValidateCore(IValidationContext validationContext, object obj) {
            if (obj == null) return true;
            // The type check is exact, so only a string reaches Evaluate.
            if (obj.GetType() != typeof(string)) return false;
            return Evaluate(validationContext, (string) obj);
        }

        private bool Evaluate(IValidationContext validationContext, string value) {
            // Empty strings skip the length bounds and pass unless IsRequired is true.
            if (string.IsNullOrEmpty(value)) return !IsRequired;

            // Example with MinLength 3 and MaxLength 5: "ab" fails, "abc" and "abcde" pass,
            // "abcdef" fails; a null MaxLength leaves no upper bound.
            if (MaxLength.HasValue) {
                if (value.Length > MaxLength.Value) return false;
            }
            return (value.Length >= MinLength);
        }

        protected override string GetErrorMessage(IValidationContext validationContext, object value) {
            return InvalidLengthMessage != null ? InvalidLengthMessage : "Validation.Messages.Defaults.LengthInvalid";
        }
    }
}
