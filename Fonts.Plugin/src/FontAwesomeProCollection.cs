/*
 * Holds four static icon lists, each exposed through a get-only property that callers cannot
 * reassign.
 */
using System.Collections.Generic;

namespace Fonts.Plugin
{
	public static partial class FontAwesomeProCollection
	{
		/// <summary>
		/// Get-only auto-properties can only be assigned by a static initializer or constructor of
		/// this class.
		/// </summary>
		public static IList<IIcon> SolidIcons { get;  }

		public static IList<IIcon> RegularIcons { get; }

		public static IList<IIcon> LightIcons { get;  }

		public static IList<IIcon> BrandIcons { get; }
	}
}
