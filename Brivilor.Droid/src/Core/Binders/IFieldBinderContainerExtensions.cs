/*
 * Extension methods that apply one operation to every binder in a container's Bindings: attach,
 * detach, re-attach, validate, or reset the validation UI. The foreach loops cast each binding to
 * IAndroidFieldBinder, so every binding must implement it.
 */
using Brivilor.Core.UI.Validation;
using Brivilor.Core.Validation;

namespace Brivilor.Droid.Core.Binders
{
    public static class IFieldBinderContainerExtensions
    {
        /// <summary>
        /// Bind all model for current model container
        /// </summary>
        public static void BindModel(this IFieldBinderContainer container)
        {
            // A null container or null Bindings makes this a no-op.
            if (container?.Bindings == null)
                return;

            foreach (IAndroidFieldBinder f in container.Bindings)
            {
                f.AttachField();
            }
        }

        /// <summary>
        /// Unbind all model for current model container
        /// </summary>
        public static void UnbindModel(this IFieldBinderContainer container)
        {
            if (container?.Bindings == null)
                return;

            foreach (IAndroidFieldBinder f in container.Bindings)
            {
                f.DettachField();
            }
        }

        public static void ReBindModel(this IFieldBinderContainer container)
        {
            // Detaching first keeps the binders' += event subscriptions in AttachField from being
            // added twice.
            container.UnbindModel();
            container.BindModel();
        }

        public static bool ValidateBindings(this IFieldBinderContainer container)
        {
            // A null container or null Bindings counts as valid.
            return container?.Bindings?.Validate() ?? true;
        }

        public static void ClearBindingsValidation(this IFieldBinderContainer container)
        {
            // Unlike the other methods, this one does not check the container itself for null, so
            // the container must be non-null here.
            if (container.Bindings != null)
            {
                foreach (IAndroidFieldBinder field in container.Bindings)
                {
                    // Only binders that also implement IUIValidationContainer are reset, and the
                    // rest are skipped.
                    if (field is IUIValidationContainer validation)
                    {
                        validation.ResetValidationState();
                    }
                }
            }
        }
    }
}
