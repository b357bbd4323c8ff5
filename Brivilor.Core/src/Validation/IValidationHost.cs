/*
 * Is itself a validation container and also exposes a second one through Validator.
 */
namespace Brivilor.Core.Validation;

public interface IValidationHost : IValidationContainer
{
    IValidationContainer Validator { get; }
}
