/*
 * Abstract attribute for classes and properties; the public Validate defers to the ValidateCore
 * that each subclass implements.
 */
using System;

namespace Brivilor.Core.Validation
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property)]
    public abstract class ValidationAttribut : Attribute
    {
        protected abstract bool ValidateCore();

        public bool Validate()
        {
            return ValidateCore();
        }
    }
}
