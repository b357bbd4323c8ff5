/*
 * Template for single-check rules: Validate runs the subclass's ValidateCore and wraps the outcome
 * in one result carrying the rule key and the context's property name.
 */
using System.Collections.Generic;

namespace Brivilor.Core.Validation.Rules {
    public abstract class BaseValidationRule : IValidationRule {
        public abstract string RuleKey { get; }

        protected abstract bool ValidateCore(IValidationContext validationContext, object value);
        protected abstract string GetErrorMessage(IValidationContext validationContext, object value);

        public IEnumerable<IValidationResult> Validate(IValidationContext validationContext, object value) {
            return this.PerformValidation(validationContext, value);
        }

        /// <summary>
        /// Each call yields exactly one result, and GetErrorMessage is only called when the check
        /// fails, so passing values never build a message.
        /// </summary>
        public virtual IEnumerable<IValidationResult> PerformValidation(IValidationContext validationContext, object value) {
            var validationResult = this.ValidateCore(validationContext, value)
                ? this.CreateSuccessResult(validationContext)
                : this.CreateErrorResult(validationContext, this.GetErrorMessage(validationContext, value));
			
            return new [] { validationResult };
        }
    }
}
