/*
 * Pairs a settable type descriptor with one settable property name, under a generic type T.
 */
namespace Brivilor.Core.Validation
{
    public interface IFluentPropertyDescriptor<T>
    {
        IValidationTypeDescriptor Descriptor { get; set; }
        string PropertyName { get; set; }
    }
}
