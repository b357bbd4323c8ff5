/*
 * Validation attribute whose check passes only when GetValue returns a non-null value.
 */
namespace Brivilor.Core.Validation
{
    public class RequiredAttribut : ValidationAttribut
    {
        protected object GetValue()
        {
            return null;
        }

        protected override bool ValidateCore()
        {
            return GetValue() != null;
        }
    }
}
