/*
 * A text span that applies one fixed typeface both when measuring and when drawing. Spanned glyphs
 * are therefore laid out with the same font they are rendered in.
 */
using Android.Graphics;
using Android.Text;
using Android.Text.Style;

namespace Brivilor.Droid.Core.IconFonts
{
    public class CustomTypefaceSpan : MetricAffectingSpan
    {
        private readonly Typeface _typeface;

        public CustomTypefaceSpan(Typeface typeface)
        {
            _typeface = typeface;
        }

        public override void UpdateDrawState(TextPaint tp)
        {
            tp.SetTypeface(_typeface);
        }

        public override void UpdateMeasureState(TextPaint p)
        {
            p.SetTypeface(_typeface);
        }
    }
}
