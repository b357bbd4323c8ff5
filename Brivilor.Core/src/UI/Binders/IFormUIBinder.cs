/*
 * Binds one model value to a form field through getter and setter delegates.
 */
using System;

namespace Brivilor.Core.UI.Binders {
    public interface IFormUIBinder<TModel,TValue>: IUIBinder {
        TModel Model { get; }
        Func<TModel, TValue> GetValue { get; }
        Action<TModel, TValue> SetValue { get; }
        TValue GetFieldValue();
    }
}
