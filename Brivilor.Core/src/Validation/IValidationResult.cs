namespace Brivilor.Core.Validation;

/// <summary>
/// A single validation result
/// </summary>
public interface IValidationResult
{
    string Field { get; set; }
    string RuleKey { get; set; }
    /// <summary>
    /// Success has no setter, unlike Field and RuleKey.
    /// </summary>
    bool Success { get; }
}
