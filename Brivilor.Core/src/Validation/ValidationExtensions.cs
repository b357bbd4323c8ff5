/*
 * Extension methods tying the validation pieces together: helpers that add results to a container,
 * combined validation over containers and UI bindings, running a type descriptor's rules against a
 * model or a single property value, and resolving property names and values from lambda
 * expressions. Full-model validation reads each property by reflection and gives rules a context
 * holding the model and the property name, while single-property validation can replace that
 * property's earlier results on the container.
 */
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Brivilor.Core.UI.Binders;
using Brivilor.Core.Validation.Rules;
using System;
using MemberExpression = System.Linq.Expressions.MemberExpression;

namespace Brivilor.Core.Validation {
    public static class ValidationExtensions {
        #region Container Extensions
        public static void AddValidationSuccess(this IValidationContainer container, IValidationResult result) {
            container.AddValidationResults(new[] {result});
        }
        public static void AddValidationSuccess(this IValidationContainer container, string field = null, string ruleKey = null) {
            container.AddValidationSuccess(new ValidationResult {
                Field = field,
                RuleKey = ruleKey
            });
        }
        public static void AddValidationError(this IValidationContainer container, IValidationError error) {
            container.AddValidationError(new[] {error});
        }
        public static void AddValidationError(this IValidationContainer container, IEnumerable<IValidationError> errors) {
            container.AddValidationResults(errors);
        }
        public static void AddValidationError(this IValidationContainer container, string error, string field = null, string ruleKey = null,
            Exception ex = null) {
            container.AddValidationError(new ValidationError {
                Field = field,
                RuleKey = ruleKey,
                Error = error,
                Exception = ex
            });
        }
        /// <summary>
        /// Each message becomes a separate error with no field or rule key.
        /// </summary>
        public static void AddValidationErrors(this IValidationContainer container, IEnumerable<string> errors) {
            foreach (var e in errors) {
                container.AddValidationError(e);
            }
        }
        #endregion
        #region Containers Extensions
        /// <summary>
        /// The errors are discarded and only the overall outcome is returned.
        /// </summary>
        public static bool Validate(this IEnumerable<IValidationContainer> containers, bool force = false) {
            IEnumerable<IValidationError> errors;
            return containers.Validate(out errors, force);
        }
        /// <summary>
        /// Every container is validated, even after one fails, and errors are collected only from
        /// containers whose Validate returns false; by default cached outcomes are reused.
        /// </summary>
        public static bool Validate(this IEnumerable<IValidationContainer> containers, out IEnumerable<IValidationError> errors,
            bool force = false) {
            var result = true;

            var er = new List<IValidationError>();
            errors = er;
            foreach (var container in containers) {
                if (container.Validate(force)) continue;
                result = false;
                er.AddRange(container.GetValidationErrors());
            }

            return result;
        }

        #endregion

        #region Bindings

        public static bool Validate(this IEnumerable<IUIBinder> bindings) {
            var result = true;
            foreach (var binding in bindings) {
                // &= does not short-circuit, so every binding runs its validation even after one
                // fails.
                result &= binding.Validate();
            }
            return result;
        }

        #endregion

        #region Values

        /// <summary>
        /// Runs every rule group the descriptor holds: class-level groups receive the model itself
        /// as the value, property groups receive that property's current value, and all results,
        /// successes included, are returned together.
        /// </summary>
        public static IEnumerable<IValidationResult> Validate<TModel>(this IValidationTypeDescriptor descriptor, TModel model) {
            var rules = descriptor.GetAllValidationRules();
            var results = new List<IValidationResult>();

            foreach (var rule in rules) {
                // A group keyed to a name that the model's runtime type lacks makes
                // GetPropertyValue throw InvalidOperationException.
                var value = rule.IsClassRule ? model : model.GetPropertyValue(rule.Key);
                var context = new ValidationContext {
                    Context = model,
                    PropertyName = rule.Key
                };
                var res = rule.Rules.Validate(context, value);
                results.AddRange(res);
            }

            return results;
        }

        /// <summary>
        /// Looks the property up on the model's runtime type and its base types by exact,
        /// case-sensitive name.
        /// </summary>
        private static TVal GetPropertyValue<T, TVal>(this T model, string propertyName) {
            var prop = model.GetType().GetTypeInfo().GetAllProperties()
                .FirstOrDefault(p => string.Equals(p.Name, propertyName));
            //property should not be null here
            if (prop == null) throw new InvalidOperationException($"Property {propertyName} cannot be validated (not found)");
            return (TVal) prop.GetValue(model);
        }

        /// <summary>
        /// Collects the properties declared on the type, non-public ones included, then those of
        /// each base type in turn; derived properties come first, so FirstOrDefault picks a
        /// redeclared property from the most derived type.
        /// </summary>
        public static IEnumerable<PropertyInfo> GetAllProperties(this TypeInfo type) {
            var classProperties = type.DeclaredProperties.ToList();
            var parentType = type.BaseType;
            if (parentType != null) {
                classProperties.AddRange(parentType.GetTypeInfo().GetAllProperties());
            }
            return classProperties.ToArray();
        }

        private static object GetPropertyValue<T>(this T model, string propertyName) {
            return model.GetPropertyValue<T, object>(propertyName);
        }


        /// <summary>
        /// Runs only the rules registered under propertyName against a supplied value, which need
        /// not be the model's current one; a null or empty name selects the class-level rules, and
        /// an unknown name yields no results but leaves an empty entry in the descriptor.
        /// </summary>
        public static IEnumerable<IValidationResult> ValidateProperty<TModel>(this IValidationTypeDescriptor descriptor, TModel model,
            string propertyName, object value) {
            var rules = descriptor.GetValidationRules(propertyName);
            var context = new ValidationContext {
                Context = model,
                PropertyName = propertyName
            };
            return rules.Validate(context, value);
        }

        /// <summary>
        /// Validates the whole model with the given descriptor, or the one cached for its runtime
        /// type, and also appends the results to the model's container.
        /// </summary>
        public static IEnumerable<IValidationResult> ValidateModel<TModel>(this TModel model,
            IValidationTypeDescriptor descriptor = null) where TModel : class, IValidationContainer {
            var results = (descriptor ?? ValidationManager.GetDescriptor(model.GetType())).Validate(model);
            model.AddValidationResults(results);
            return results;
        }

        /// <summary>
        /// Joins the results of every rule in order; no rule stops the others, so later rules still
        /// run after a failed required check.
        /// </summary>
        public static IEnumerable<IValidationResult> Validate(this IEnumerable<IValidationRule> rules, IValidationContext context,
            object value) {
            var results = new List<IValidationResult>();

            foreach (var rule in rules) {
                results.AddRange(rule.Validate(context, value));
            }

            return results;
        }

        /// <summary>
        /// The lambda returns a MemberExpression: it is compiled and invoked on the model, and the
        /// member it yields is then evaluated to get the value to validate.
        /// </summary>
        public static IEnumerable<IValidationResult> ValidateProperty<T>(this T model,
            Expression<Func<T, MemberExpression>> property, bool addResults = true, IValidationTypeDescriptor descriptor = null)
            where T : IValidationContainer {
            var value = property.GetValue(model);
            return model.ValidateProperty(property, value, addResults, descriptor);
        }

        /// <summary>
        /// The property name comes from the lambda body, which must be a member access, possibly
        /// wrapped in a Convert node.
        /// </summary>
        public static IEnumerable<IValidationResult> ValidateProperty<TModel, TValue>(this TModel model,
            Expression<Func<TModel, TValue>> property, object value, bool addResults = true, IValidationTypeDescriptor descriptor = null)
            where TModel : IValidationContainer {
            var member = property.GetMemberInfo();
            return model.ValidateProperty<TModel, TValue>(member.Member.Name, value, addResults, descriptor);
        }

        public static IEnumerable<IValidationResult> ValidateProperty<TModel, TValue>(this TModel model, string propertyName,
            object value, bool addResults = true, IValidationTypeDescriptor descriptor = null) where TModel : IValidationContainer {
            // When no descriptor is given, the one cached for the static type TModel is used,
            // unlike ValidateModel, which uses the runtime type.
            var results = (descriptor ?? ValidationManager.GetDescriptor<TModel>()).ValidateProperty(model, propertyName, value);
            if (!addResults) return results;
            // Old results for this property are removed before the new ones are added, so repeated
            // calls do not pile up results.
            model.ClearValidation(propertyName);
            model.AddValidationResults(results);
            return results;
        }

        public static IEnumerable<IValidationResult> GetErrors(this IEnumerable<IValidationResult> results) {
            return results.Where(p => !p.Success);
        }

        /// <summary>
        /// Example: no results give null, three successes give true, and a single failure among
        /// them gives false.
        /// </summary>
        public static bool? ToBoolean(this IEnumerable<IValidationResult> results) {
            return results.Count() <= 0 ? (bool?) null : !results.Any(p => !p.Success);
        }

        #endregion

        #region Lambda extensions

        public static object GetValue<TModel>(this Expression<Func<TModel, MemberExpression>> expression, TModel model) {
            return expression.GetValue<TModel, object>(model);
        }

        /// <summary>
        /// Both the outer lambda and the returned member expression are compiled on every call.
        /// </summary>
        public static TVal GetValue<TModel, TVal>(this Expression<Func<TModel, MemberExpression>> expression, TModel model) {
            var member = expression.Compile().Invoke(model);
            return member.GetValue<TVal>();
        }

        public static object GetValue(this MemberExpression member) {
            return member.GetValue<object>();
        }

        /// <summary>
        /// The getter built here takes no parameters, so the member must be reachable without any
        /// lambda parameter.
        /// </summary>
        public static TVal GetValue<TVal>(this MemberExpression member) {
            var getter = Expression.Lambda<Func<TVal>>(Expression.Convert(member, typeof(TVal)));
            var fn = getter.Compile();
            return fn();
        }

        /// <summary>
        /// Only the last member's name is returned, so x =&gt; x.Address.City gives "City".
        /// </summary>
        public static string GetPropertyName<T, TVal>(this Expression<Func<T, TVal>> expression) {
            var info = expression.GetMemberInfo();
            return info.Member.Name;
        }

        /// <summary>
        /// Accepts only a lambda whose body is a member access, or a Convert around one, which C#
        /// creates when a value-type member is returned as object, as in x =&gt; x.Age for
        /// Func&lt;T, object&gt;.
        /// </summary>
        public static MemberExpression GetMemberInfo(this Expression method) {
            var lambda = method as LambdaExpression;
            if (lambda == null)
                throw new ArgumentNullException("method");

            MemberExpression memberExpr = null;

            if (lambda.Body.NodeType == ExpressionType.Convert) {
                memberExpr = (lambda.Body as UnaryExpression).Operand as MemberExpression;
            } else if (lambda.Body.NodeType == ExpressionType.MemberAccess) {
                memberExpr = lambda.Body as MemberExpression;
            }

            // Any other body, such as a method call or a conversion around something other than a
            // member, raises ArgumentException.
            if (memberExpr == null)
                throw new ArgumentException("method");

            return memberExpr;
        }

        #endregion
    }
}
