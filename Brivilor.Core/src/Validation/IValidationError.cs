using System;

namespace Brivilor.Core.Validation;

/// <summary>
/// Validation error that is returned when a validation rule fails
/// </summary>
public interface IValidationError : IValidationResult
{
    /// <summary>
    /// Adds message and exception detail to a failed IValidationResult.
    /// </summary>
    string Error { get; set; }

    Exception Exception { get; set; }
}
