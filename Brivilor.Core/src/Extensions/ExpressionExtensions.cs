/*
 * Turns a property-access lambda such as x => x.Name into a compiled setter delegate.
 */
using System;
using System.Linq.Expressions;

namespace Brivilor.Core.Extensions {
    /// <summary>
    /// Extensions concernant les expressions lamdba
    /// </summary>
    public static class ExpressionExtensions {
        /// <summary>
        /// The body must be a direct property access; a field, a method call or a boxing conversion
        /// makes a cast throw, and a get-only property leaves setMethod null, which Expression.Call
        /// rejects.
        /// </summary>
        public static Action<T, TProperty> GetSetter<T ,TProperty>(this Expression<Func<T, TProperty>> expression) {
            var memberExpression = (MemberExpression)expression.Body;
            var property = (System.Reflection.PropertyInfo) memberExpression.Member;
            var setMethod = property.SetMethod;

            var parameterT = Expression.Parameter(typeof(T), "x");
            var parameterTProperty = Expression.Parameter(typeof(TProperty), "y");

            var newExpression =
                Expression.Lambda<Action<T, TProperty>>(
                    Expression.Call(parameterT, setMethod, parameterTProperty),
                    parameterT,
                    parameterTProperty
                );

            // Each call compiles a new delegate.
            return newExpression.Compile();
        }
    }
}
