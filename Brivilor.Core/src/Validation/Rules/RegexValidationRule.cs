/*
 * Pattern rule: null and empty strings pass, values of any other type fail, and the remaining
 * strings must match the pattern through a Regex that is built on first use and then reused.
 */
using System.Text.RegularExpressions;

namespace Brivilor.Core.Validation.Rules {
    public class RegexValidationRule : BaseValidationRule {
        public string Pattern { get; private set; }
        public Regex Regex { get; private set; }

        public virtual string InvalidFormatMessage { get; set; }

        public override string RuleKey => "_regex";

        public RegexValidationRule(string pattern) {
            Pattern = pattern;
        }

        protected override bool ValidateCore(IValidationContext validationContext, object obj) {
            if (obj == null) return true;
            // The check is by exact type, so a value of any non-string type fails here.
            if (obj.GetType() != typeof(string)) return false;
            var val = (string) obj;
            if (string.IsNullOrEmpty(val)) return true;

            return Evaluate(validationContext, val);
        }

        protected virtual bool Evaluate(IValidationContext validationContext, string value) {
            if (value == null) return false;
            // CreateRegex is overridable and its result is kept in the Regex property, so later
            // calls reuse it.
            if (this.Regex == null) this.Regex = this.CreateRegex();
            // IsMatch succeeds on a match anywhere in the string, so a pattern must anchor with ^
            // and $ to test the whole value.
            return this.Regex.IsMatch(value);
        }

        protected virtual Regex CreateRegex() {
            return new Regex(Pattern);
        }

        protected override string GetErrorMessage(IValidationContext validationContext, object value) {
            return InvalidFormatMessage != null ? InvalidFormatMessage : "Validation.Messages.Defaults.RegexFormatInvalid";
        }
    }
}
