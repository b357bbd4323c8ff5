/*
 * Password rule whose pattern requires an uppercase letter, a lowercase letter, a digit, a
 * non-word character and at least six characters.
 */
namespace Brivilor.Core.Validation.Rules {
    public class PasswordValidationRule : RegexValidationRule {
        public override string RuleKey => "_password";

        public PasswordValidationRule() : base(@"^(?=.*?[A-Z])(?=.*?[a-z])(?=.*?[0-9])(?=.*\W).{6,}$") {
            this.InvalidFormatMessage = "Validation.Messages.Defaults.PasswordInvalidError";
        }
    }
}
