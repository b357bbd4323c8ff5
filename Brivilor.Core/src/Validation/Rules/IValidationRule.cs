/*
 * A rule, named by RuleKey, that checks one value in a context and may return several results.
 */
using System.Collections.Generic;

namespace Brivilor.Core.Validation.Rules
{
    public interface IValidationRule
    {
        string RuleKey { get; }
        IEnumerable<IValidationResult> Validate(IValidationContext validationContext, object value);
    }
}
