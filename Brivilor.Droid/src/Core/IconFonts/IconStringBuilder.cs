/*
 * Builds styled Android text from icon glyphs and plain runs, taking the default font, size and
 * color from an IIconText. Each append adds its characters and then tags only the newly added
 * range with typeface, color and size spans. Calls must therefore be made in reading order.
 */
using Android.Graphics;
using Android.Text;
using Android.Text.Style;
using Fonts.Plugin;

namespace Brivilor.Droid.Core.IconFonts;

    public class IconStringBuilder : SpannableStringBuilder
    {
        private readonly IIconText _iconText;

        public IconStringBuilder(IIconText iconText)
        {
            _iconText = iconText;
        }

        public void AppendIcon(IIcon icon)
        {
            AppendIcon(icon, _iconText.IconSize ?? _iconText.TextSize, _iconText.IconColor ?? _iconText.TextColor);
        }

        public void AppendIcon(IIcon icon, double size, Color color)
        {
            // An icon with no character adds nothing, so no span is placed over a stray range.
            if (icon.Character == default(char))
                return;

            Append(icon.Character);

            // Exclusive spans on the single icon character keep text appended later from taking on
            // the icon font, color or size.
            SetSpan(new CustomTypefaceSpan(Fonts.Plugin.IconFonts.FindModuleOf(icon).ToTypeface(Android.App.Application.Context)), Length() - 1,
                Length(), SpanTypes.ExclusiveExclusive);
            SetSpan(new ForegroundColorSpan(color), Length() - 1, Length(), SpanTypes.ExclusiveExclusive);
            SetSpan(new AbsoluteSizeSpan((int)size), Length() - 1, Length(), SpanTypes.ExclusiveExclusive);
        }

        public void AppendText(string text)
        {
            AppendText(text, _iconText.Typeface, _iconText.TextSize, _iconText.TextColor);
        }

        public void AppendText(string text, Typeface typeface, double size, Color color, int? lineSpacing = default)
        {
            if (string.IsNullOrEmpty(text))
                return;

            // Important for line spacing gesture !!
            if (lineSpacing != null)
                text = text.Replace(System.Environment.NewLine,
                    System.Environment.NewLine + System.Environment.NewLine);
            base.Append(text);

            // Computed after the replacement, so it points at the first character actually
            // appended, not at a position in the caller's shorter string.
            var start = Length() - text.Length;

            SetSpan(new CustomTypefaceSpan(typeface), start, Length(), SpanTypes.InclusiveInclusive);
            SetSpan(new ForegroundColorSpan(color), start, Length(), SpanTypes.InclusiveInclusive);
            SetSpan(new AbsoluteSizeSpan((int)size), start, Length(), SpanTypes.InclusiveInclusive);

            if (lineSpacing != null)
            {
                if (text.Contains(System.Environment.NewLine))
                {
                    foreach (System.Text.RegularExpressions.Match match in System.Text.RegularExpressions.Regex.Matches(text,
                        System.Environment.NewLine + System.Environment.NewLine,
                        System.Text.RegularExpressions.RegexOptions.Multiline))
                    {
                        // The span covers the second character of each doubled break. In a\n\nb
                        // appended at start 0, the match is at index 1, so the span runs from 2 to
                        // 3, which is the inserted newline.
                        SetSpan(new AbsoluteSizeSpan(lineSpacing.Value), start + match.Index + 1, start + match.Index + match.Length,
                            SpanTypes.ExclusiveExclusive);
                    }
                }
                else
                {
                    SetSpan(new AbsoluteSizeSpan(lineSpacing.Value), start, Length(), SpanTypes.ExclusiveExclusive);
                }
            }
        }
    }
