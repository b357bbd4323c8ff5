/*
 * Each module pairs a family name, a short name, an asset font file that ToTypeface loads, and one
 * FontAwesomeProCollection list; no module here takes the light list.
 */
namespace Fonts.Plugin
{
	public sealed class FontAwesomeSolidModule : IconModule
	{
		public FontAwesomeSolidModule() : base("Font Awesome 5 Pro Solid", "fa-solid", "fa-solid-900.ttf", FontAwesomeProCollection.SolidIcons) { }
	}

	public sealed class FontAwesomeRegularModule : IconModule
	{
		public FontAwesomeRegularModule() : base("Font Awesome 5 Pro Regular", "fa-regular", "fa-regular-400.ttf", FontAwesomeProCollection.RegularIcons) { }
	}

	public sealed class FontAwesomeBrandsModule : IconModule
	{
		public FontAwesomeBrandsModule() : base("Font Awesome 5 Brands", "fa-brands", "fa-brands-400.ttf", FontAwesomeProCollection.BrandIcons) { }
	}
}
