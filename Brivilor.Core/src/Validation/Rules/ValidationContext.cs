/*
 * Carries the property name being validated and the model passed to rules as their context.
 */
namespace Brivilor.Core.Validation.Rules {
    public class ValidationContext : IValidationContext {
        public string PropertyName { get; set; }
        public object Context { get; set; }
    }
}
