using System;
using System.Linq.Expressions;

namespace Brivilor.Core.Validation
{
    /// <summary>
    /// Registers validation rules per model type, optionally under a key for several rule sets on
    /// one type.
    /// </summary>
    public static class FluentValidation
    {
        /// <summary>
        /// Create descriptor for validating type T
        /// </summary>
        /// <typeparam name="T">type of model to validate</typeparam>
        /// <param name="configure">init function for calling the different validators for model properties</param>
        public static void CreateDescriptor<T>(Action<IFluentValidationDescriptor<T>> configure, string key = null)
        {
            // Looks up without creating, so configure runs only the first time a type and key are
            // registered; later calls are ignored.
            var descriptor = ValidationManager.GetDescriptor<T>(key, false);

            // initilaize descriptor for type
            if (descriptor == null)
            {
                descriptor = ValidationManager.GetDescriptor<T>(key, true);
                var x = new FluentValidationDescriptor<T> { Descriptor = descriptor };
                configure?.Invoke(x);
            }
        }

        /// <summary>
        /// Creates the descriptor if needed and returns it without running any configuration.
        /// </summary>
        public static IFluentValidationDescriptor<T> GetDescriptor<T>(string key = null) 
        {
            var descriptor = ValidationManager.GetDescriptor<T>(key, true);
            return new FluentValidationDescriptor<T> {Descriptor = descriptor};
        }

    }
}
