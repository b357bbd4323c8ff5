/*
 * Base for UI validation containers whose subclasses reset and render a validation state; the
 * one-argument overload renders with an empty result list.
 */
using System.Collections.Generic;
using Brivilor.Core.Validation;

namespace Brivilor.Core.UI.Validation {
    public abstract class UIValidationContainer : IUIValidationContainer {
        public abstract void ResetValidationState();

        public abstract void UpdateUIFromState(UIValidationState state, IEnumerable<IValidationResult> results);

        public void UpdateUIFromState(UIValidationState state) => UpdateUIFromState(state, System.Array.Empty<IValidationResult>());
    }
}
