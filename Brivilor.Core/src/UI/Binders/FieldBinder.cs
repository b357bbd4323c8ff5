/*
 * Binds one property of a validatable model to a UI field. Derived classes read the field and push
 * model values into it. This base copies field values into the model, validates through the model
 * and reflects the result in the UI. The property expression compiles into a getter and setter on
 * first use, and the field is held weakly.
 */
using System;
using System.Linq.Expressions;
using Brivilor.Core.Extensions;
using Brivilor.Core.UI.Validation;
using Brivilor.Core.Validation;

namespace Brivilor.Core.UI.Binders;

public abstract class FieldBinder<TModel, TProperty, TField> : UIValidationContainer, IFormUIBinder<TModel, TProperty>, IUIBinder
    where TModel : IValidationContainer where TField : class
{
    private Func<TModel, TProperty>? _getValueFn;
    private Action<TModel, TProperty>? _setValueFn;

    private WeakReference<TField>? _field;

    public abstract void ApplyModelValue();
    public abstract TProperty GetFieldValue();

    protected bool IsValidated { get; set; }

    public TModel Model { get; private set; }

    public Expression<Func<TModel, TProperty>> Property { get; set; }

    public TField? Field
    {
        get
        {
            if (_field != null && _field.TryGetTarget(out var formField))
                return formField;
            return null;
        }
        // Assigning null clears the reference instead of wrapping null.
        private set => _field = value != null ? new WeakReference<TField>(value) : null;
    }


    protected bool HasUserSeizedField { get; set; }

    public virtual void ApplyFieldValue()
    {
        var fieldValue = GetFieldValue();

        SetValue(fieldValue);

        // Once any validation has run, each later field change is validated again; before that,
        // edits are copied silently.
        if (IsValidated)
        {
            Validate(fieldValue);
        }
    }

    public FieldBinder(TModel model, TField field, Expression<Func<TModel, TProperty>> property)
    {
        Model = model;
        Field = field;
        Property = property;
    }

    /// <summary>
    /// Called lazily from the interface getters below. With no Property set, both delegates stay
    /// null.
    /// </summary>
    protected virtual void ProcessExpression()
    {
        if (Property != null)
        {
            _getValueFn = Property.Compile();
            _setValueFn = Property.GetSetter<TModel, TProperty>();
        }
    }

    Func<TModel, TProperty> IFormUIBinder<TModel, TProperty>.GetValue
    {
        get
        {
            if (_getValueFn == null)
            {
                ProcessExpression();
            }

            return _getValueFn;
        }
    }

    Action<TModel, TProperty> IFormUIBinder<TModel, TProperty>.SetValue
    {
        get
        {
            if (_setValueFn == null)
            {
                ProcessExpression();
            }

            return _setValueFn;
        }
    }

    public TProperty GetValue()
    {
        // Going through the explicit interface members triggers compilation on the first read or
        // write.
        return ((IFormUIBinder<TModel, TProperty>)this).GetValue.Invoke(Model);
    }


    public void SetValue(TProperty value)
    {
        ((IFormUIBinder<TModel, TProperty>)this).SetValue.Invoke(Model, value);
    }

    public bool Validate()
    {
        return Validate(GetFieldValue());
    }

    public virtual bool Validate(object? value, bool addErrorToModel = false)
    {
        // Validates the given value rather than the model's stored one, so a field value can be
        // checked before it is applied.
        var validationResults = Model.ValidateProperty(Property, value, addErrorToModel);
        var validationState = validationResults.ToUIValidationState();

        UpdateUIFromState(validationState, validationResults);

        // From here ApplyFieldValue revalidates on every change until ResetValidationState clears
        // the flag.
        IsValidated = true;

        // Unknow counts as passing, so a state without a verdict does not block.
        return validationState is UIValidationState.Valid or UIValidationState.Unknow;
    }

    public override void ResetValidationState()
    {
        IsValidated = false;
        UpdateUIFromState(UIValidationState.Unknow);
    }
}
