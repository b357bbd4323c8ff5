/*
 * Exposes one static list that holds a single icon entry.
 */
using System.Collections.Generic;

namespace Fonts.MaterialDesignIcons;

public static partial class MaterialDesignIconsCollection
{
	/// <summary>
	/// Built once when the type is initialized; every caller shares this list and can change it.
	/// </summary>
	public static IList<Plugin.IIcon> Icons { get; } = [
		new Icon('?', nameof(MaterialDesignIcons), nameof(MaterialDesignIcons)),
	];
}
