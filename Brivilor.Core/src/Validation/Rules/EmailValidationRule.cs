namespace Brivilor.Core.Validation.Rules {
    public class EmailValidationRule : RegexValidationRule {
        public override string RuleKey => "_email";
        /// <summary>
        /// The pattern is anchored, so the whole string must be an address-like value.
        /// </summary>
        public EmailValidationRule() : base(@"^\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*$") {
            this.InvalidFormatMessage = "Validation.Messages.Defaults.EmailInvalidError";
        }
    }
}
