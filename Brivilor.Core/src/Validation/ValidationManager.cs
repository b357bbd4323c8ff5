/*
 * Process-wide registry of type descriptors, held in a static dictionary under a key built from
 * the type's full name and an optional name. On a miss, a lookup creates and caches a default,
 * empty descriptor unless told not to, and registering under a key replaces whatever was stored
 * there.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Brivilor.Core.Validation.Rules;

namespace Brivilor.Core.Validation {
    public static class ValidationManager {
        private static readonly Dictionary<string, IValidationTypeDescriptor> _descriptors =
            new Dictionary<string, IValidationTypeDescriptor>();

        private static string GetCacheKey<T>(string key = null) {
            return GetCacheKey(typeof(T), key);
        }
        
        private static string GetCacheKey(Type type, string key = null) {
            // Example: a type whose full name is App.Models.User gives "App.Models.User:_default"
            // with no key and "App.Models.User:strict" with the key strict.
            return $"{type.FullName}:{key ?? "_default"}";
        }

        public static IValidationTypeDescriptor GetDefaultDescriptorForType<T>() {
            return GetDescriptor<T>();
        }

        public static IValidationTypeDescriptor GetDescriptor<T>(string key = null, bool createIfNotExists = true) {
            return GetDescriptor(typeof(T), key, createIfNotExists);
        }

        public static IValidationTypeDescriptor GetDescriptor(Type type, string key = null, bool createIfNotExists = true) {
            var cacheKey = GetCacheKey(type, key);
            var item = _descriptors.ContainsKey(cacheKey) ? _descriptors[cacheKey] : null;
            // With createIfNotExists false, a miss returns null instead.
            if (item == null && createIfNotExists) {
                item = CreateDefaultTypeDescriptor(type);
                RegisterValidationTypeDescriptor(cacheKey, item);
            }
            return item;
        }

        public static IValidationTypeDescriptor CreateDefaultTypeDescriptor(Type type) {
            return new ValidationTypeDescriptor(type);
        }

        public static IValidationTypeDescriptor CreateDefaultTypeDescriptor<T>() {
            return CreateDefaultTypeDescriptor(typeof(T));
        }

        public static void RegisterValidationTypeDescriptor(string key, IValidationTypeDescriptor descriptor) {
            // Null or empty keys and null descriptors are ignored without error; an existing entry
            // under the key is overwritten.
            if (string.IsNullOrEmpty(key) || descriptor == null) return;
            _descriptors[key] = descriptor;
        }

        public static void RegisterValidationTypeDescriptor<T>(IDictionary<Expression<Func<T, object>>, IEnumerable<IValidationRule>> rules,
            string key = null) {
            var cacheKey = GetCacheKey<T>(key);
            var descriptor = CreateDefaultTypeDescriptor<T>();
            foreach (var rule in rules) {
                // Each expression contributes only its final member name, and rule instances
                // already present under that name are skipped.
                var propertyName = rule.Key.GetMemberInfo().Member.Name;
                descriptor.AddValidationRules(propertyName, rule.Value);
            }
			
            // The new descriptor replaces any earlier one under this key, rules included, rather
            // than merging with it.
            RegisterValidationTypeDescriptor(cacheKey, descriptor);
        }
    }
}
