/*
 * Contract for a UI element that clears its validation display, or redraws it from a state plus
 * the results behind it.
 */
using System.Collections.Generic;
using Brivilor.Core.Validation;

namespace Brivilor.Core.UI.Validation
{
    public interface IUIValidationContainer
    {
        void ResetValidationState();
        void UpdateUIFromState(UIValidationState state, IEnumerable<IValidationResult> results);
    }
}
