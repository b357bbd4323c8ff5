
/*
 * Exposes the Android field binders a container holds, for enumeration.
 */
using Microsoft.Extensions.DependencyInjection;

using System.Collections.Generic;

namespace Brivilor.Droid.Core.Binders
{
    public interface IFieldBinderContainer
    {
        IEnumerable<IAndroidFieldBinder> Bindings { get; }
    }
}
