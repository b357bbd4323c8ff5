using System;
using System.Linq;
using System.Text.RegularExpressions;
using Android.Content;
using Android.Graphics;
using Android.Text;
using Android.Widget;
using AndroidX.Core.Content;
using Brivilor.Common.Models;
using Brivilor.Droid.Core.Extensions;
using Fonts.Plugin;

namespace Brivilor.Droid.Core.IconFonts
{
    /// <summary>
    /// Icon markup for the font controls: "{key}" stands for the glyph of that key in the
    /// registered icon fonts (IconFonts), e.g. "{fas-heart} Favori".
    /// </summary>
    public static class IconExtensions
    {
        static readonly Regex IconMarkup = new Regex("{(.*?)}");

        /// <summary>
        /// Shows an icon, given as a key ("mdi-phone") or as markup ("{fas-heart}"), followed by
        /// the text. A null iconColor gives the icon the text colour; tintColor, when given,
        /// becomes the text colour.
        /// </summary>
        public static void DisplayIcon<T>(this T view, string icon, string text = null, Color? iconColor = null, Color? tintColor = null) where T : TextView, IIconText
        {
            if (tintColor != null)
            {
                view.SetTextColor(tintColor.Value);
            }
            view.IconColor = iconColor;

            var markup = string.IsNullOrEmpty(icon) || icon.Contains('{') ? icon : "{" + icon + "}";
            view.Text = string.IsNullOrEmpty(text) ? markup : string.IsNullOrEmpty(markup) ? text : markup + " " + text;
        }

        /// <summary>
        /// A null icon, or one without a font class, shows the text alone.
        /// </summary>
        public static void DisplayIcon<T>(this T view, IconInfo icon, string text = null, Color? iconColor = null, Color? tintColor = null) where T : TextView, IIconText
        {
            view.DisplayIcon(icon?.FontIconClass, text, iconColor, tintColor);
        }

        /// <summary>
        /// Shows the icons one after the other, joined by the separator; null icons are skipped.
        /// </summary>
        public static void DisplayIcons<T>(this T view, IconInfo[] icons, string separator = null) where T : TextView, IIconText
        {
            view.Text = string.Join(separator ?? string.Empty, icons
                .Where(icon => !string.IsNullOrEmpty(icon?.FontIconClass))
                .Select(icon => "{" + icon.FontIconClass + "}"));
        }

        /// <summary>
        /// Turns the text's "{key}" markup into glyph spans in the icon font; a key found in no
        /// registered font stays as written.
        /// </summary>
        public static ISpannable DoParseIcons(this IIconText iconText)
        {
            var builder = new IconStringBuilder(iconText);
            var text = iconText.Text ?? string.Empty;
            var start = 0;
            foreach (Match match in IconMarkup.Matches(text))
            {
                builder.AppendText(text.Substring(start, match.Index - start));
                var icon = Fonts.Plugin.IconFonts.FindIconForKey(match.Groups[1].Value);
                if (icon != null)
                {
                    builder.AppendIcon(icon);
                }
                else
                {
                    builder.AppendText(match.Value);
                }
                start = match.Index + match.Length;
            }
            builder.AppendText(text.Substring(start));
            return builder;
        }

        /// <summary>
        /// A disc of the background colour with the icon in white in its middle, ringed by
        /// borderWidth dp of the marker colour when one is given. Colours are resource ids; size
        /// is the side in dp.
        /// </summary>
        public static Bitmap CreateRoundImage(this IconInfo icon, Context context, int backgroundColorResourceId, int borderWidth, int? markerColorResourceId, int size)
        {
            var side = (int)context.PxFromDp(size);
            var bitmap = Bitmap.CreateBitmap(side, side, Bitmap.Config.Argb8888);
            var canvas = new Canvas(bitmap);
            var paint = new Paint();
            var radius = side / 2f;

            if (markerColorResourceId != null && borderWidth > 0)
            {
                paint.Color = new Color(ContextCompat.GetColor(context, markerColorResourceId.Value));
                canvas.DrawCircle(radius, radius, radius, paint);
                radius -= context.PxFromDp(borderWidth);
            }
            paint.Color = new Color(ContextCompat.GetColor(context, backgroundColorResourceId));
            canvas.DrawCircle(side / 2f, side / 2f, radius, paint);

            DrawIcon(icon, context, canvas, side, radius, Color.White);
            return bitmap;
        }

        /// <summary>
        /// The icon alone on a transparent square of iconSize dp, in the foreground colour
        /// (a resource id) or white.
        /// </summary>
        public static Bitmap ToBitmap(this IconInfo icon, Context context, int iconSize, int? foregroundColor = null)
        {
            var side = (int)context.PxFromDp(iconSize);
            var bitmap = Bitmap.CreateBitmap(side, side, Bitmap.Config.Argb8888);
            var color = foregroundColor == null ? Color.White : new Color(ContextCompat.GetColor(context, foregroundColor.Value));
            DrawIcon(icon, context, new Canvas(bitmap), side, side / 2f, color);
            return bitmap;
        }

        /// <summary>
        /// Draws the glyph centred in a square of the given side, sized to fit a disc of the
        /// given radius; an icon without a known key draws nothing.
        /// </summary>
        static void DrawIcon(IconInfo icon, Context context, Canvas canvas, int side, float radius, Color color)
        {
            var glyph = string.IsNullOrEmpty(icon?.FontIconClass) ? null : Fonts.Plugin.IconFonts.FindIconForKey(icon.FontIconClass);
            if (glyph == null)
            {
                return;
            }

            var paint = new Paint();
            paint.SetTypeface(Fonts.Plugin.IconFonts.FindModuleOf(glyph).ToTypeface(context));
            paint.TextSize = radius * 1.2f;
            paint.Color = color;

            var character = glyph.Character.ToString();
            var bounds = new Rect();
            paint.GetTextBounds(character, 0, character.Length, bounds);
            canvas.DrawText(character, side / 2f - bounds.ExactCenterX(), side / 2f - bounds.ExactCenterY(), paint);
        }
    }
}
