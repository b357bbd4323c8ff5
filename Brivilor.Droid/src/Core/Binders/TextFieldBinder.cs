/*
 * Two-way binding between a model property and a TextView's text. AttachField writes the model
 * value into the field and then listens: each text change copies the text back to the model
 * through ApplyFieldValue, and a focus change does the same and also validates if validation has
 * not yet run. Conversion uses the optional string converters and falls back to a cast when
 * TProperty is string.
 */
using Android.Text;
using Android.Views;
using Android.Widget;
using Brivilor.Core.UI.Binders;
using Brivilor.Core.UI.Validation;
using Brivilor.Core.Validation;
using Brivilor.Droid.Core.UI.Extensions;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace Brivilor.Droid.Core.Binders
{
    public class TextFieldBinder<TModel, TProperty, TField> : AndroidFieldBinder<TModel, TProperty, TField>
        where TModel : IValidationContainer
        where TField : TextView
    {
        public Func<TProperty, string> ModelToStringConverter { get ; set ; }
        public Func<string, TProperty> StringToModelConverter { get ; set ; }

        #region Initialisation

        public TextFieldBinder(
            TModel model,
            TField field,
            Expression<Func<TModel, TProperty>> expression
        )
        : base(model, field, expression)
        {
        }

        #endregion

        #region Binding

        public override void AttachField()
        {
            base.AttachField();

            if (Field != null)
            {
                // Text is set before TextChanged is subscribed, so this initial write is not fed
                // back to the model by this binder.
                ApplyModelValue();
                Field.TextChanged += OnFieldEditingChanged;
                // FocusChange fires on both gaining and losing focus, and the handler does not
                // tell them apart.
                Field.FocusChange += OnFieldEditingEnd;
            }
        }

        public override void DettachField()
        {
            if (Field != null)
            {
                Field.TextChanged -= OnFieldEditingChanged;
                Field.FocusChange -= OnFieldEditingEnd;
            }

            base.DettachField();
        }

        public override TProperty GetFieldValue()
        {
            if (Field != null)
            {
                string text = Field.Text;

                // A non-string property, for example an int, needs StringToModelConverter;
                // otherwise the first read throws.
                if (StringToModelConverter != null)
                    return StringToModelConverter(text);

                if (typeof(TProperty) == typeof(string))
                    return (TProperty)(Object)text;

                throw new InvalidOperationException("Unknow conversion, implement StringToModelConverter !");
            }

            return default(TProperty);
        }

        private void OnFieldEditingChanged(object sender, EventArgs e)
        {
            ApplyFieldValue();
        }

        private void OnFieldEditingEnd(object sender, EventArgs e)
        {
            ApplyFieldValue();

            // Validation here runs only while IsValidated is false, so later focus changes do not
            // trigger it again.
            if (IsValidated == false)
            {
                Validate();
            }
        }

        #endregion

        #region Field Management

        public override void ApplyModelValue()
        {
            if (Field != null)
            {
                TProperty value = GetValue();

                // With a non-string TProperty and no ModelToStringConverter, this throws, and
                // AttachField fails with it.
                if (ModelToStringConverter != null)
                    Field.Text = ModelToStringConverter(value);

                else if (typeof(TProperty) == typeof(string))
                    Field.Text = (string)(Object)value;

                else
                    throw new InvalidOperationException("Unknow conversion, implement StringToModelConverter !");
            }
        }

        public override void UpdateUIFromState(UIValidationState state, IEnumerable<IValidationResult> results)
        {
            if (Field != null)
            {
                Field.UpdateFormUIFromState(state, results);
            }
        }

        #endregion
    }
}
