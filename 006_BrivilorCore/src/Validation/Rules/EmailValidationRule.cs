namespace Brivilor.Core.Validation.Rules {
    public class EmailValidationRule : RegexValidationRule {
        public override string RuleKey => "_email";
        /// <summary>
        /// The pattern has no anchors, so any string containing an address-like substring passes.
        /// </summary>
        public EmailValidationRule() : base(@"\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*") {
            this.InvalidFormatMessage = "Validation.Messages.Defaults.EmailInvalidError";
        }
    }
}
