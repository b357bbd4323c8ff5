/*
 * Two-way binding between a model property and a Spinner's selection, going through an
 * intermediate list item type. From model to view, ApplyModelValue reads the property, converts it
 * with ModelToValueConverter (or a cast when the types match), turns it into a Java object and
 * selects the first adapter entry that equals it. From view to model, ItemSelected calls
 * ApplyFieldValue, which reads through GetFieldValue by mapping SelectedItem back through
 * JavaObjectToValue and ValueToModelConverter. A missing converter throws
 * InvalidOperationException whenever the property and list item types differ.
 */
using Brivilor.Core.UI.Validation;
using Brivilor.Core.Validation;
using Brivilor.Droid.Core.Extensions;
using Brivilor.Droid.Core.UI.Adapters;
using Brivilor.Droid.Core.UI.Extensions;
using Brivilor.Droid.Core.UI.Helpers;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace Brivilor.Droid.Core.Binders
{
    /// <summary>
    /// List selection binder
    /// </summary>
    public class ListFieldBinder<TModel, TProperty, TListItem, TField>
    : AndroidFieldBinder<TModel, TProperty, TField>
    where TModel : IValidationContainer
    where TListItem : class
    where TField : Android.Widget.Spinner
    {
        public Func<TModel, TProperty, TListItem> ModelToValueConverter { get; set; }
        public Func<TListItem, TProperty> ValueToModelConverter { get; set; }
        public Func<TListItem, Java.Lang.Object> ValueToJavaObject { get; set; }
        public Func<Java.Lang.Object, TListItem> JavaObjectToValue { get; set; }

        public ListFieldBinder(
            TModel model,
            TField field,
            Expression<Func<TModel, TProperty>> expression,
            Func<TModel, TProperty, TListItem> modelConverter,
            Func<TListItem, TProperty> valueConverter,
            Func<TListItem, Java.Lang.Object> valueToJavaObject,
            Func<Java.Lang.Object, TListItem> javaObjectToValue
        )
        : base(model, field, expression)
        {
            ModelToValueConverter = modelConverter;
            ValueToModelConverter = valueConverter;

            ValueToJavaObject = valueToJavaObject;
            if (ValueToJavaObject == null)
                ValueToJavaObject = (listItem) =>
                {
                    // The default matches the item's ToString text wrapped as a Java object. A
                    // null item yields null, which leaves the selection untouched in
                    // ApplyModelValue.
                    return (Java.Lang.Object)(listItem?.ToString());
                };

            JavaObjectToValue = javaObjectToValue;
            if (JavaObjectToValue == null)
                JavaObjectToValue = (java) =>
                {
                    // The order matters: null gives default. A SpinnerAdapter lookup returns at
                    // once, even if its result is not a TListItem, which then gives null. Next
                    // comes a direct type check, then ObjectTypeHelper.Cast, and finally a plain
                    // cast that throws if the types are incompatible.
                    if (java == null) return default(TListItem);

                    if (Field.Adapter is SpinnerAdapter adapter)
                        return adapter.GetDataItemForItem(java) as TListItem;

                    if (java is TListItem)
                        return (TListItem)(object)java;

                    var cast = ObjectTypeHelper.Cast<TListItem>(java);
                    if (cast != null) return cast;

                    return (TListItem)(Object)java;
                };
        }

        public override void AttachField()
        {
            base.AttachField();

            if (Field != null)
            {
                // The model's value is pushed into the spinner before the selection handler is
                // subscribed.
                ApplyModelValue();
                Field.ItemSelected += OnFieldSelectionChanged;
            }
        }

        public override void DettachField()
        {
            if (Field != null)
            {
                Field.ItemSelected -= OnFieldSelectionChanged;
            }

            base.DettachField();
        }

        public override TProperty GetFieldValue()
        {
            if (Field != null)
            {
                var java = Field.SelectedItem;
                var listItem = JavaObjectToValue(java);

                if (ValueToModelConverter != null)
                    return ValueToModelConverter(listItem);

                // When the list item type equals the property type, the item is the value itself
                // and needs no converter.
                if (typeof(TProperty) == typeof(TListItem))
                    return (TProperty)(Object)listItem;

                throw new InvalidOperationException("Unknow conversion, implement ValueToModelConverter !");
            }

            // With no Field bound, the model receives default(TProperty).
            return default(TProperty);
        }

        private void OnFieldSelectionChanged(object sender, EventArgs e)
        {
            ApplyFieldValue();
        }

        public override void ApplyModelValue()
        {
            TProperty value = GetValue();

            if (Field != null)
            {
                TListItem item;

                if (ModelToValueConverter != null)
                    item = ModelToValueConverter(Model, value);

                else if (typeof(TProperty) == typeof(TListItem))
                    item = (TListItem)(Object)value;

                else
                    throw new InvalidOperationException("Unknow conversion, implement ModelToValueConverter !");

                // From here on the spinner is changed only when a matching entry exists.
                Java.Lang.Object javaItem = ValueToJavaObject(item);
                var adapter = Field.Adapter;

                if (javaItem != null && adapter != null)
                {
                    // This is a linear search where the first match wins. Example: if the adapter
                    // holds "A", "B", "C" and the value converts to "B", SetSelection(1) runs; if
                    // nothing matches, the previous selection stays.
                    for (var i = 0; i < adapter.Count; ++i)
                    {
                        Java.Lang.Object itemObject = adapter.GetItem(i);
                        if ((itemObject == null && javaItem == null) || (itemObject != null && itemObject.Equals(javaItem)))
                        {
                            Field.SetSelection(i);
                            break;
                        }
                    }
                }
            }
        }

        public override void UpdateUIFromState(UIValidationState state, IEnumerable<IValidationResult> results)
        {
            if (Field != null)
            {
                // The validation state is shown on the spinner through the shared form UI
                // extension.
                Field.UpdateFormUIFromState(state, results);
            }
        }
    }
}
