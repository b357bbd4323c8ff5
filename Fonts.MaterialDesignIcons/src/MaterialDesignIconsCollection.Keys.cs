/*
 * Puts the mdi- keys and their glyph characters into the Material Design Icons list, so markup
 * such as "{mdi-phone}" can name them once a module over that list is registered with IconFonts.
 */
using System.Collections.Generic;

namespace Fonts.MaterialDesignIcons;

public static partial class MaterialDesignIconsCollection
{
	/// <summary>
	/// Adds the mdi- keys after the collection expression has made the list.
	/// </summary>
	static MaterialDesignIconsCollection()
	{
		// IconModule.GetIcon returns the first icon with a matching key, so a key added twice
		// keeps its first character.
		Icons.Add("mdi-arrow-right", '\uf054');
		Icons.Add("mdi-bike", '\uf0a3');
		Icons.Add("mdi-calendar", '\uf0ed');
		Icons.Add("mdi-calendar-clock", '\uf0f0');
		Icons.Add("mdi-car", '\uf10b');
		Icons.Add("mdi-circle", '\uf764');
		Icons.Add("mdi-crosshairs", '\uf1a3');
		Icons.Add("mdi-directions", '\uf1d0');
		Icons.Add("mdi-information", '\uf2fc');
		Icons.Add("mdi-lock", '\uf33e');
		Icons.Add("mdi-map-marker", '\uf34e');
		Icons.Add("mdi-map-marker-radius", '\uf5fe');
		Icons.Add("mdi-newspaper", '\uf395');
		Icons.Add("mdi-phone", '\uf3f2');
		Icons.Add("mdi-run", '\uf70e');
		Icons.Add("mdi-school", '\uf474');
		Icons.Add("mdi-train", '\uf52c');
		Icons.Add("mdi-video", '\uf567');
		Icons.Add("mdi-walk", '\uf583');
	}
}
