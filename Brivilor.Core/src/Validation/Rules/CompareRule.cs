/*
 * Equality rule that reads a second value from the context object through an expression and passes
 * when it equals the validated value, plugging CompareValues into ActionRule's Evaluate hook.
 */
using System;
using System.Linq.Expressions;

namespace Brivilor.Core.Validation.Rules {
    public class CompareRule <T> : ActionRule <T> {
        
        public override string RuleKey => "_compare";
        public Expression<Func<T, object>> CompareExpression { get; set; }
        
        public CompareRule(Expression<Func<T, object>> compareExpression) 
            : base(null) {
            Evaluate = CompareValues;
            CompareExpression = compareExpression;
        }

        protected virtual bool CompareValues(T parent, object value)
        {
            // The expression is compiled again on every check.
            var expr = CompareExpression.Compile();
            var compareValue = expr.Invoke(parent);

            return Compare(value, compareValue);
        }

        protected virtual bool Compare(object value, object compareValue)
        {
            // Empty strings count as null, so "" and null compare equal; object.Equals is used, so
            // a boxed int 5 and a boxed long 5 differ.
            if (value is string && string.IsNullOrEmpty((string)value))
                value = null;
            if (compareValue is string && string.IsNullOrEmpty((string)compareValue))
                compareValue = null;

            return Equals(value, compareValue);
        }

        protected override string GetErrorMessage(IValidationContext validationContext, object value) {
            return InvalidMessage != null ? InvalidMessage : "Validation.Messages.Defaults.CompareInvalid";
        }
    }
}
