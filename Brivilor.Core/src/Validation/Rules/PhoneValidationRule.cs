/*
 * Phone rule that checks a minimum length, six by default, before the base pattern, which allows
 * only digits, spaces, commas, periods, parentheses and plus signs.
 */
namespace Brivilor.Core.Validation.Rules {
    public class PhoneValidationRule : RegexValidationRule {
        private const string PhoneValidationPattern = @"^[0-9 ,.()+]+$";

        public int MinLength { get; set; }
        public override string RuleKey => "_phone";

        public PhoneValidationRule() : base(PhoneValidationPattern) {
            this.InvalidFormatMessage = "Validation.Messages.Defaults.PhoneInvalidError";
            MinLength = 6;
        }

        protected override bool Evaluate(IValidationContext validationContext, string value) {
            if (string.IsNullOrEmpty(value)) return true;

            // A MinLength of zero or below turns the length check off; with the default, "12345"
            // fails before the pattern runs.
            if (MinLength > 0) {
                if (string.IsNullOrEmpty(value) || value.Length < MinLength) return false;
            }
            return base.Evaluate(validationContext, value);
        }
    }
}
