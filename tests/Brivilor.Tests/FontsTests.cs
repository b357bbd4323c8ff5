/*
 * Registers the icon fonts in the same chain as the app. Checks that one key from each of four
 * fonts resolves to a glyph whose owning module is that font's module, and that an unknown key
 * resolves to nothing.
 */
using Fonts.MaterialDesignIcons;
using Fonts.Plugin;
using Xunit;

namespace Brivilor.Tests;

public class FontsTests
{
    [Fact]
    public void Keys_of_each_font_map_to_their_module_and_unknown_keys_give_no_icon()
    {
        // Chained as MainApplication.OnCreate registers them.
        IconFonts
            .With(new FlatIconWebfontIconsModule())
            .With(new FontAwesomeRegularModule())
            .With(new FontAwesomeBrandsModule())
            .With(new FontAwesomeSolidModule())
            .With(new MaterialDesignIconsModule());

        foreach (var (key, module) in new[] { ("flaticon-chef-hat", typeof(FlatIconWebfontIconsModule)), ("far-heart", typeof(FontAwesomeRegularModule)),
                     ("fas-heart", typeof(FontAwesomeSolidModule)), ("mdi-calendar-clock", typeof(MaterialDesignIconsModule)) })
        {
            var icon = IconFonts.FindIconForKey(key);
            // A default char would mean no glyph was found.
            Assert.NotEqual(default, icon.Character);
            Assert.IsType(module, IconFonts.FindModuleOf(icon));
        }
        // An unknown key gives null rather than throwing.
        Assert.Null(IconFonts.FindIconForKey("fas-unknown"));
    }
}
