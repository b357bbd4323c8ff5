using Java.Lang;
using Java.Util;
using System;
using System.Reflection;

namespace Brivilor.Droid.Core.UI.Helpers
{
	/// <summary>
	/// This class is in charge to convert a java bridged object into the equivalent .NET element
	/// </summary>
	public static class ObjectTypeHelper
    {     
		/// <summary>
		/// This function is an alternative to the specific javaObject.JavaCast<Object>()
		/// Due to some obfuscation/optimization issues, Xamarin can't never return a good bridged object,
		/// so we need to get it through reflection. 
		/// </summary>
        public static T Cast<T>(this Java.Lang.Object obj) where T: class
		{
			// Reads a public "Instance" property by reflection; a type without one yields null, as
			// does a value not of type T.
			PropertyInfo instanceProperty = obj.GetType().GetProperty("Instance");
			if (instanceProperty != null)
				return instanceProperty.GetValue(obj, null) as T;
			else
				return null;
		}
    }
}
