/*
 * Describes text that may contain icons: typeface, text, fixed text color and size, optional
 * settable icon color and size, turned into a styled spannable by ParseIcons.
 */
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Text;
using Android.Text.Style;

using Java.Lang;


namespace Brivilor.Droid.Core.IconFonts
{
    public interface IIconText
    {
        Typeface Typeface { get; set; }
        string Text { get; set; }

        Color TextColor { get;  }
        double TextSize { get; }

        Color? IconColor { get; set; }
        double? IconSize { get; set; }

        ISpannable ParseIcons();
    }
}
