/*
 * Stores validation rules by property name for one Type. Rules go in one at a time or as a batch,
 * and come back either for a single property or all at once as property descriptors.
 */
using System;
using System.Collections.Generic;
using Brivilor.Core.Validation.Rules;

namespace Brivilor.Core.Validation
{
    public interface IValidationTypeDescriptor
    {
        Type Type { get; }
        void AddValidationRule(string propertyName, IValidationRule rule);
        void AddValidationRules(string propertyName, IEnumerable<IValidationRule> rules);
        IEnumerable<IPropertyValidationDescriptor> GetAllValidationRules();
        IEnumerable<IValidationRule> GetValidationRules(string propertyName);
    }
}
