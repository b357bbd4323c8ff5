/*
 * Read-only bundle of rules under one Key, of the kind
 * IValidationTypeDescriptor.GetAllValidationRules returns.
 */
using System.Collections.Generic;
using Brivilor.Core.Validation.Rules;

namespace Brivilor.Core.Validation
{
    public interface IPropertyValidationDescriptor
    {
        bool IsClassRule { get; }
        string Key { get; }
        IEnumerable<IValidationRule> Rules { get; }
    }
}
