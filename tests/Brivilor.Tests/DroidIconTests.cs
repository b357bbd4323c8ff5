/*
 * Checks that icon keys in braces inside a control's text become the glyph characters of the
 * registered icon fonts, while a key no module knows stays as literal text. MarkupText is a
 * minimal IIconText that feeds the text to the parser.
 */
using Android.Graphics;
using Android.Text;
using Brivilor.Droid.Core.IconFonts;
using Fonts.MaterialDesignIcons;
using Fonts.Plugin;
using Xunit;

namespace Brivilor.Tests;

public class DroidIconTests
{
    [Fact]
    public void Icon_markup_becomes_glyphs_and_unknown_keys_stay_text()
    {
        // Registers only the modules whose keys appear in the text.
        IconFonts
            .With(new FlatIconWebfontIconsModule())
            .With(new FontAwesomeSolidModule())
            .With(new MaterialDesignIconsModule());

        var text = new MarkupText { Text = "{fas-heart} Cirque {flaticon-circus} {fas-unknown}" }.ParseIcons().ToString();

        // The doubled braces are literal braces in the interpolated string, so the unknown key is
        // expected unchanged, braces included.
        Assert.Equal($"{IconFonts.FindIconForKey("fas-heart").Character} Cirque {IconFonts.FindIconForKey("flaticon-circus").Character} {{fas-unknown}}", text);
    }

    // The icon text of a control, as FontTextView holds it.
    sealed class MarkupText : IIconText
    {
        public Typeface Typeface { get; set; } = Typeface.Default;
        public string Text { get; set; }
        public Color TextColor => Color.Black;
        public double TextSize => 14;
        public Color? IconColor { get; set; }
        public double? IconSize { get; set; }
        /// <summary>
        /// DoParseIcons reads Text from this object and returns the spannable result.
        /// </summary>
        public ISpannable ParseIcons() => this.DoParseIcons();
    }
}
