/*
 * Hands IconModule the two "flaticon" strings, the font file name and the shared icon list.
 */
namespace Fonts.Plugin
{
    public sealed class FlatIconWebfontIconsModule : IconModule
    {
        public FlatIconWebfontIconsModule() : base("flaticon", "flaticon", "flaticon-webfont.ttf", FlatIconWebfontIconsCollection.Icons) { }
    }
}
