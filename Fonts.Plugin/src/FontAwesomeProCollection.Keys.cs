using System.Collections.Generic;

namespace Fonts.Plugin
{
	public static partial class FontAwesomeProCollection
	{
		/// <summary>
		/// Fills the four get-only lists once, before the first access. Keys carry the style
		/// prefix (fas-, far-, fal-, fab-) as the app writes them.
		/// </summary>
		static FontAwesomeProCollection()
		{
			SolidIcons = new List<IIcon>();
			SolidIcons.Add("fas-chevron-down", '\uf078');
			SolidIcons.Add("fas-chevron-right", '\uf054');
			SolidIcons.Add("fas-circle", '\uf111');
			SolidIcons.Add("fas-heart", '\uf004');
			SolidIcons.Add("fas-map-marker-alt", '\uf3c5');

			RegularIcons = new List<IIcon>();
			RegularIcons.Add("far-check-circle", '\uf058');
			RegularIcons.Add("far-check-square", '\uf14a');
			RegularIcons.Add("far-circle", '\uf111');
			RegularIcons.Add("far-envelope", '\uf0e0');
			RegularIcons.Add("far-envelope-open", '\uf2b6');
			RegularIcons.Add("far-heart", '\uf004');
			RegularIcons.Add("far-square", '\uf0c8');

			LightIcons = new List<IIcon>();
			BrandIcons = new List<IIcon>();
		}
	}
}
