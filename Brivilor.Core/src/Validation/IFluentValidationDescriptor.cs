/*
 * Exposes one settable type descriptor under a generic type T, with no property name.
 */
namespace Brivilor.Core.Validation
{
    public interface IFluentValidationDescriptor<T>
    {
        IValidationTypeDescriptor Descriptor { get; set; }
    }
}
