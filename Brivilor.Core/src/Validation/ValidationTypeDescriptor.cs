/*
 * Stores validation rules for a type, grouped by property name in PropertyValidationDescriptor
 * entries, with a null or empty name mapped to a reserved key for class-level rules.
 * GetValidationRules is the one place that finds or creates an entry, and adding rules and the
 * interface lookup both go through it, so looking up an unknown name leaves an empty entry that
 * full-model validation will later visit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Brivilor.Core.Validation.Rules;
using Brivilor.Core.Extensions;

namespace Brivilor.Core.Validation {
    public class PropertyValidationDescriptor : IPropertyValidationDescriptor {
        public const string _class_rule_key = ":__classRules__:";

        private readonly IList<IValidationRule> _rules = new List<IValidationRule>();

        public bool IsClassRule => string.Equals(Key, _class_rule_key);
        public string Key { get; set; }

        /// <summary>
        /// This is the live list, so rules added through it change the descriptor directly.
        /// </summary>
        public IList<IValidationRule> Rules => _rules;
        IEnumerable<IValidationRule> IPropertyValidationDescriptor.Rules => this.Rules;
    }

    public class ValidationTypeDescriptor : IValidationTypeDescriptor {
        private readonly List<PropertyValidationDescriptor> _rules = new List<PropertyValidationDescriptor>();
        public Type Type { get; private set; }

        public ValidationTypeDescriptor(Type type) {
            this.Type = type;
        }

        public void AddValidationRule(string propertyName, IValidationRule rule) {
            if (rule == null) return;
            this.AddValidationRules(propertyName, new[] {rule});
        }

        public void AddValidationRules(string propertyName, IEnumerable<IValidationRule> rules) {
            if (rules == null || rules.Count() == 0) return;
            var existing = this.GetValidationRules(propertyName);
            // Rules already in the list are skipped by Equals, but duplicates within the same
            // incoming batch are all added.
            var f = rules.Where(p => !existing.Contains(p)).ToArray();
            existing.AddRange(f);
        }

        public IEnumerable<IPropertyValidationDescriptor> GetAllValidationRules() {
            return _rules;
        }

        public IList<IValidationRule> GetValidationRules(string propertyName) {
            if (string.IsNullOrEmpty(propertyName)) propertyName = PropertyValidationDescriptor._class_rule_key;
            var rules = _rules.FirstOrDefault(p => string.Equals(p.Key, propertyName));
            if (rules == null) {
                rules = new PropertyValidationDescriptor {
                    Key = propertyName
                };
                _rules.Add(rules);
            }
            return rules.Rules;
        }

        IEnumerable<IValidationRule> IValidationTypeDescriptor.GetValidationRules(string propertyName) {
            return this.GetValidationRules(propertyName);
        }
    }
}
