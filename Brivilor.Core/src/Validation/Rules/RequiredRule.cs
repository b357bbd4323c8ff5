/*
 * Required rules that reject null, false, blank strings and default values of T, plus a variant
 * that applies this check only when a condition on the context holds.
 */
namespace Brivilor.Core.Validation.Rules {
    public class RequiredRule : RequiredRule<object> { }

    public class RequiredRule<T> : BaseValidationRule {
		
        public override string RuleKey { get { return "_required"; } }
        public virtual string RequiredMessage { get; set; }

        /// <summary>
        /// Example: with T as int, a boxed 0 equals default(T) and fails, but for the non-generic
        /// RequiredRule T is object, whose default is null, so 0 passes.
        /// </summary>
        protected override bool ValidateCore(IValidationContext validationContext, object value) {
            if (value == null) return false;

            if (value.GetType() == typeof(bool)) return (bool)value;
            if (value.GetType() == typeof(string)) return !string.IsNullOrWhiteSpace((string)value);
            return !Equals(value, default(T));
        }

        protected override string GetErrorMessage(IValidationContext validationContext, object value) {
            return RequiredMessage != null ? RequiredMessage : "Validation.Messages.Defaults.RequiredField";
        }
    }

    public class ConditionnalyRequiredRule<T> : RequiredRule<T> {

        public virtual System.Func<T, object, bool> Condition { get; set; }

        protected override bool ValidateCore(IValidationContext validationContext, object value) {
            // A missing condition counts as not required, so the value passes; a Context that is
            // not a T makes the cast throw.
            bool isRequired = this.Condition?.Invoke((T) validationContext.Context, value) ?? false;
            if(!isRequired) return true;
            return base.ValidateCore(validationContext, value);
        }
    }
}
