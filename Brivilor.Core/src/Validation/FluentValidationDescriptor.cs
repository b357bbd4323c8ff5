/*
 * Holder types that pair a shared IValidationTypeDescriptor with, for property wrappers, a
 * property name; the rules themselves live in the descriptor.
 */
namespace Brivilor.Core.Validation
{
    public class FluentValidationDescriptor<T> : IFluentValidationDescriptor<T>
    {
        public IValidationTypeDescriptor Descriptor { get; set; }
    }


    public class FluentPropertyDescriptor<T> : IFluentPropertyDescriptor<T>
    {
        public IValidationTypeDescriptor Descriptor { get; set; }

        public string PropertyName { get; set; }
    }
}
