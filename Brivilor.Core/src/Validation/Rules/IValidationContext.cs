/*
 * Carries the name of the property under validation and an untyped Context object.
 */
namespace Brivilor.Core.Validation.Rules;

public interface IValidationContext
{
    string PropertyName { get; }
    object Context { get; }
}
