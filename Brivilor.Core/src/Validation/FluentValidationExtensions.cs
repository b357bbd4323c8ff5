/*
 * Fluent extension methods that register validation rules for a model type. A chain starts with
 * AddRules on a type wrapper, which turns a property expression into a name and returns a property
 * wrapper. Each rule method then adds a rule under that name to the shared
 * IValidationTypeDescriptor and returns the same wrapper, so calls chain. Calling AddRules on a
 * property wrapper goes back to the type wrapper and starts the next property. Required, Email,
 * Password and Length skip adding when a rule of their checked type is already there, while
 * Compare, Phone, ConditionnalyRequired and Regex add a new rule on every call.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using Brivilor.Core.Validation.Rules;

namespace Brivilor.Core.Validation
{
    public static class FluentValidationExtensions
    {

        /// <summary>
        /// The returned wrapper carries only the name from GetPropertyName; nothing is registered
        /// until a rule method is called on it.
        /// </summary>
        public static IFluentPropertyDescriptor<T> AddRules<T, TVal>(this IFluentValidationDescriptor<T> fluentDescriptor, Expression<Func<T, TVal>> expression)
        {
            var propertyName = ValidationExtensions.GetPropertyName(expression);
            return fluentDescriptor.AddRulesForProperty(propertyName);
        }

        /// <summary>
        /// Chained after a property's rules, starts the rules of the next property.
        /// </summary>
        public static IFluentPropertyDescriptor<T> AddRules<T, TVal>(this IFluentPropertyDescriptor<T> fluentPropertyDescriptor, Expression<Func<T, TVal>> expression)
        {
            return fluentPropertyDescriptor.Descriptor().AddRules(expression);
        }

        public static IFluentPropertyDescriptor<T> AddRulesForProperty<T>(this IFluentValidationDescriptor<T> fluentDescriptor, string propertyName)
        {
            // A new wrapper is made on each call, but it points at the same
            // IValidationTypeDescriptor, so rules from every wrapper land in one store.
            return new FluentPropertyDescriptor<T> { Descriptor = fluentDescriptor.Descriptor, PropertyName = propertyName };
        }

        public static IFluentValidationDescriptor<T> Descriptor<T>(this IFluentPropertyDescriptor<T> fluentPropertyDescriptor)
        {
            // Drops the property name and keeps the descriptor, which is how a chain switches to
            // another property.
            return new FluentValidationDescriptor<T> { Descriptor = fluentPropertyDescriptor.Descriptor };
        }

        public static IFluentPropertyDescriptor<T> Required<T>(this IFluentPropertyDescriptor<T> fluentPropertyDescriptor, string requiredMessage = null)
        {
            // Adds a RequiredRule<T> only when no rule of type RequiredRule is already stored
            // under this property name.
            if (!fluentPropertyDescriptor.Descriptor.GetValidationRules(fluentPropertyDescriptor.PropertyName).OfType<RequiredRule>().Any())
                fluentPropertyDescriptor.Descriptor.AddValidationRule(fluentPropertyDescriptor.PropertyName, new RequiredRule<T> { RequiredMessage = requiredMessage });
            return fluentPropertyDescriptor;
        }

        public static IFluentPropertyDescriptor<T> Email<T>(this IFluentPropertyDescriptor<T> fluentPropertyDescriptor, string invalidMessage = null)
        {
            // The check matches the added type, so a second Email call on the same property is
            // ignored and the first message stays.
            if (!fluentPropertyDescriptor.Descriptor.GetValidationRules(fluentPropertyDescriptor.PropertyName).OfType<EmailValidationRule>().Any())
                fluentPropertyDescriptor.Descriptor.AddValidationRule(fluentPropertyDescriptor.PropertyName, new EmailValidationRule { InvalidFormatMessage = invalidMessage });
            return fluentPropertyDescriptor;
        }

        public static IFluentPropertyDescriptor<T> Password<T>(this IFluentPropertyDescriptor<T> fluentPropertyDescriptor, string invalidMessage = null)
        {
            if (!fluentPropertyDescriptor.Descriptor.GetValidationRules(fluentPropertyDescriptor.PropertyName).OfType<PasswordValidationRule>().Any())
                fluentPropertyDescriptor.Descriptor.AddValidationRule(fluentPropertyDescriptor.PropertyName, new PasswordValidationRule { InvalidFormatMessage = invalidMessage });
            return fluentPropertyDescriptor;
        }

        public static IFluentPropertyDescriptor<T> Length<T>(this IFluentPropertyDescriptor<T> fluentPropertyDescriptor, int minLength = 0, int? maxLength = null, string invalidMessage = null)
        {
            // A second Length call on the same property is ignored, so its bounds cannot be
            // changed later; with the defaults the minimum is 0 and there is no maximum.
            if (!fluentPropertyDescriptor.Descriptor.GetValidationRules(fluentPropertyDescriptor.PropertyName).OfType<LengthValidationRule>().Any())
                fluentPropertyDescriptor.Descriptor.AddValidationRule(fluentPropertyDescriptor.PropertyName, new LengthValidationRule(minLength, maxLength) { InvalidLengthMessage = invalidMessage });
            return fluentPropertyDescriptor;
        }

        public static IFluentPropertyDescriptor<T> Compare<T>(this IFluentPropertyDescriptor<T> fluentPropertyDescriptor, Expression<Func<T, object>> expression, string invalidMessage = null)
        {
            // plusieurs comparaison possible dans un même descriptor
            var apply = fluentPropertyDescriptor.Descriptor.GetValidationRules(fluentPropertyDescriptor.PropertyName);
            // The expression names the other member to compare against and is handed to the
            // CompareRule<T> constructor.
            fluentPropertyDescriptor.Descriptor.AddValidationRule(fluentPropertyDescriptor.PropertyName, new CompareRule<T>(expression) { InvalidMessage = invalidMessage });
            return fluentPropertyDescriptor;
        }

        public static IFluentPropertyDescriptor<T> Phone<T>(this IFluentPropertyDescriptor<T> fluentPropertyDescriptor, string invalidMessage = null, int minLength = 6)
        {
            // There is no existing-rule check here, so calling Phone twice adds two phone rules;
            // minLength defaults to 6 and, unlike in Length, comes after the message parameter.
            fluentPropertyDescriptor.Descriptor.AddValidationRule(fluentPropertyDescriptor.PropertyName, new PhoneValidationRule { MinLength = minLength, InvalidFormatMessage = invalidMessage });
            return fluentPropertyDescriptor;
        }

        public static IFluentPropertyDescriptor<T> ConditionnalyRequired<T>(this IFluentPropertyDescriptor<T> fluentPropertyDescriptor, Func<T, object, bool> condition, string requiredMessage = null)
        {
            // plusieurs validators ConditionnalyRequired possible dans un même descriptor
            var apply = fluentPropertyDescriptor.Descriptor.GetValidationRules(fluentPropertyDescriptor.PropertyName);
            fluentPropertyDescriptor.Descriptor.AddValidationRule(fluentPropertyDescriptor.PropertyName, new ConditionnalyRequiredRule<T> { Condition = condition, RequiredMessage = requiredMessage });
            return fluentPropertyDescriptor;
        }
        public static IFluentPropertyDescriptor<T> Regex<T>(this IFluentPropertyDescriptor<T> fluentPropertyDescriptor, string pattern, string invalidMessage = null)
        {
            // Every call adds a new RegexValidationRule, so several patterns on one property are
            // stored as separate rules.
            fluentPropertyDescriptor.Descriptor.AddValidationRule(fluentPropertyDescriptor.PropertyName, new RegexValidationRule(pattern) { InvalidFormatMessage = invalidMessage });
            return fluentPropertyDescriptor;
        }

        public static IFluentPropertyDescriptor<T> ZipCode<T>(this IFluentPropertyDescriptor<T> fluentPropertyDescriptor, string invalidMessage = null)
        {
            //  Define a regular expression for a french zip code.
            string regex = @"^(?:[0-8]\d|9[0-8])\d{3}$";
            // The pattern takes five digits whose first two are 00 to 89 or 90 to 98: 75001
            // passes, while 99000 and 7500 fail; it goes through Regex, so there is no duplicate
            // check.
            return fluentPropertyDescriptor.Regex(regex, invalidMessage);
        }
    }
}
