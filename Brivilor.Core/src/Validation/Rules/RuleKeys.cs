/*
 * Eight distinct string constants, each starting with an underscore, that can fill the string
 * RuleKey members of rules and results.
 */
namespace Brivilor.Core.Validation.Rules;

public static class RuleKeys
{
    public const string RequiredRule = "_required";
    public const string LengthRule = "_length";
    public const string RegexRule = "_regex";
    public const string EmailRule = "_email";
    /// <summary>
    /// The value here is "_rule", not "_action", so any match on the value must use that text.
    /// </summary>
    public const string ActionRule = "_rule";
    public const string CompareRule = "_compare";
    public const string PhoneRule = "_phone";
    public const string PasswordRule = "_password";
}
