/*
 * Holds the default validation message values as dotted key strings rather than finished
 * sentences, one for each common failure such as a missing field, a bad length or a regex
 * mismatch.
 */
namespace Brivilor.Core.Validation.Rules;
public static class DefaultValidationMessages
{
    /// <summary>
    /// These are const fields, so any assembly that references them copies the value in at compile
    /// time and only picks up a change after it is rebuilt.
    /// </summary>
    public const string RequiredFieldError = "Validation.Messages.Defaults.RequiredField";
    public const string LengthInvalidError = "Validation.Messages.Defaults.LengthInvalid";
    public const string ActionInvalidError = "Validation.Messages.Defaults.ActionInvalid";
    public const string CompareInvalidError = "Validation.Messages.Defaults.CompareInvalid";
    public const string EmailInvalidError = "Validation.Messages.Defaults.EmailInvalidError";
    public const string PasswordInvalidError = "Validation.Messages.Defaults.PasswordInvalidError";
    public const string PhoneInvalidError = "Validation.Messages.Defaults.PhoneInvalidError";
    public const string RegexFormatInvalid = "Validation.Messages.Defaults.RegexFormatInvalid";
}
