/*
 * Three UI validation states; because Unknow is zero, an unset field or default(UIValidationState)
 * reads as Unknow.
 */
namespace Brivilor.Core.UI.Validation;
public enum UIValidationState
{
    Unknow = 0,
    Valid = 1,
    Invalid = 2
}
