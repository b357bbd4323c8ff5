/*
 * Factory helpers that build the text and spinner binders with the generic types inferred.
 * TextFieldBinder is an extension on the model, while both ListFieldBinder overloads are plain
 * static methods.
 */
using Android.Widget;
using Brivilor.Core.UI.Binders;
using Brivilor.Core.Validation;
using System;
using System.Linq.Expressions;

namespace Brivilor.Droid.Core.Binders
{

    public static class UIBinderExtensions
    {
        /// <summary>
        /// Example: model.TextFieldBinder(editText, m =&gt; m.Name) infers string for TValue, so no
        /// converters are needed.
        /// </summary>
        public static TextFieldBinder<TModel, TValue, TField> TextFieldBinder<TModel, TValue, TField>(
            this TModel model,
            TField field,
            Expression<Func<TModel, TValue>> expression
        )
        where TModel : IValidationContainer
        where TField : TextView
        {
            return new TextFieldBinder<TModel, TValue, TField>(model, field, expression);
        }

        /// <summary>
        /// Generate binder for single selection with item as Object
        /// </summary>
        public static ListFieldBinder<TModel, TValue, TValue, TField> ListFieldBinder<TModel, TValue, TField>(
            TModel model,
            TField field,
            Expression<Func<TModel, TValue>> expression
        )
        where TModel : IValidationContainer
        where TValue : class
        where TField : Spinner
        {
            // This overload uses the property type as the list item type and passes null for every
            // converter, so ListFieldBinder falls back to its ToString and adapter-lookup
            // defaults.
            return ListFieldBinder<TModel, TValue, TValue, TField>(model, field, expression, null, null, null, null);
        }

        /// <summary>
        /// Generate binder for single selection with item as object
        /// </summary>
        public static ListFieldBinder<TModel, TValue, TListItem, TField> ListFieldBinder<TModel, TValue, TListItem, TField>(
            TModel model,
            TField field,
            Expression<Func<TModel, TValue>> expression,
            Func<TModel, TValue, TListItem> modelConverter = null,
            Func<TListItem, TValue> valueConverter = null,
            Func<TListItem, Java.Lang.Object> valueToJavaObject = null,
            Func<Java.Lang.Object, TListItem> javaObjectToValue = null
        )
        where TModel : IValidationContainer
        where TListItem : class
        where TField : Spinner
        {
            // Optional converters left null keep the ListFieldBinder defaults for the Java
            // conversions. The model converters stay null, which works only when TValue and
            // TListItem are the same type.
            return new ListFieldBinder<TModel, TValue, TListItem, TField>(
                model,
                field,
                expression,
                modelConverter,
                valueConverter,
                valueToJavaObject,
                javaObjectToValue
            );
        }
    }
}
