/*
 * Contract for holding validation state: run validation, read the errors, clear everything or one
 * property, and merge in results supplied from outside.
 */
using System.Collections.Generic;

namespace Brivilor.Core.Validation;

public interface IValidationContainer
{
    bool IsValid { get; }

    bool Validate(bool force);
    IEnumerable<IValidationError> GetValidationErrors();
    void ClearValidation();
    void ClearValidation(string propertyName);
    void AddValidationResults(IEnumerable<IValidationResult> results);

}
