/*
 * Rule that hands its check to a function receiving the validation context's Context cast to T and
 * the value being validated.
 */
using System;

namespace Brivilor.Core.Validation.Rules {
    public class ActionRule <T> : BaseValidationRule {
        public Func<T, object, bool> Evaluate { get; protected set; }
		
        public virtual string InvalidMessage { get; set; }
        public override string RuleKey => "_rule";

        public ActionRule(Func<T, object, bool> fn) {
            Evaluate = fn;
        }

        /// <summary>
        /// A null function passes every value; a Context that is not a T makes the cast throw.
        /// </summary>
        protected override bool ValidateCore(IValidationContext validationContext, object obj) {
            if (Evaluate == null) return true;
            return Evaluate((T) validationContext.Context, obj);
        }

        /// <summary>
        /// A non-null InvalidMessage replaces the default message key.
        /// </summary>
        protected override string GetErrorMessage(IValidationContext validationContext, object value) {
            return InvalidMessage != null ? InvalidMessage : "Validation.Messages.Defaults.ActionInvalid";
        }
    }
}
