/*
 * Describes an icon by font class and category class, built from a category's pin.
 */
using Brivilor.Common.Models.Brivilor;

namespace Brivilor.Common.Models
{
	public class IconInfo
	{
		/// <summary>
		/// Shared sentinel; IsMultiColorIcon tests identity with it, so a new instance with the
		/// same fields is not multicolor.
		/// </summary>
		public static IconInfo MultiColor = new();
		public string FontIconClass { get; set; }
		public string CategoryClass { get; set; }
		public bool IsMultiColorIcon => ReferenceEquals(this, MultiColor);

		/// <summary>
		/// Returns null when the category, its Pins or the font class is null or empty.
		/// </summary>
		public static IconInfo From(Categorie categorie)
		{
			if (string.IsNullOrEmpty(categorie?.Pins?.FontIconClass))
			{
				return null;
			}

			return new IconInfo { CategoryClass = categorie.Class, FontIconClass = categorie.Pins.FontIconClass };
		}
	}
}
