/*
 * Moves values between model and field either way, and validates.
 */
namespace Brivilor.Core.UI.Binders {
    public interface IUIBinder {
        void ApplyModelValue();
        void ApplyFieldValue();
        bool Validate();
    }
}
