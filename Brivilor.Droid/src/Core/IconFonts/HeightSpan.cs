/*
 * A line-height span that forces a text line to a target pixel height, scaling the size by screen
 * density when Android supplies a paint. When the line is already tall enough, the height is
 * placed so that capital letters keep their room above the baseline.
 */
using Android.Graphics;
using Android.Runtime;
using Android.Text;
using Android.Text.Style;
using Java.Lang;

namespace Brivilor.Droid.Core.IconFonts
{
    public class HeightSpan : Java.Lang.Object, ILineHeightSpanWithDensity
    {
        private int mSize;
        /// <summary>
        /// Shared by every instance and measured once: the top of a capital-letter run divided by
        /// the font ascent at text size 100.
        /// </summary>
        private static float sProportion;

        public HeightSpan(int size)
        {
            mSize = size;
        }

        public void ChooseHeight(ICharSequence text, int start, int end, 
            int spanstartv, int lineHeight, Paint.FontMetricsInt fm)
        {
            ChooseHeight(text, start, end, 
                spanstartv, lineHeight, fm, null);
        }

        public void ChooseHeight(ICharSequence text, int start, int end, 
            int spanstartv, int lineHeight, Paint.FontMetricsInt fm, TextPaint paint)
        {
            var size = mSize;
            // For example, size 20 at density 2.5 becomes floor(50) = 50 pixels; the paint-less
            // overload passes null here and keeps the raw size.
            if (paint != null) size = (int) (System.Math.Floor(size * paint.Density));

            if (fm.Bottom - fm.Top < size)
            {
                fm.Top = fm.Bottom - size;
                fm.Ascent = fm.Ascent - size;
            }
            else
            {
                if (sProportion == 0)
                {
                    Paint p = new Paint();
                    p.TextSize = 100;

                    Rect r = new Rect();
                    p.GetTextBounds("ABCDEFG", 0, 7, r);
                    sProportion = r.Top / p.Ascent();
                }

                // Example: a Top of -40 with a proportion of 0.75 needs ceil(30) = 30 pixels above
                // the baseline. With size 50 and Descent 10, 50 - 10 = 40 covers it, so the first
                // branch below applies.
                var need = (int) (System.Math.Ceiling(-fm.Top * sProportion));

                if (size - fm.Descent >= need)
                {
                    fm.Top = fm.Bottom - size;
                    fm.Ascent = fm.Descent - size;
                }
                else if (size >= need)
                {
                    fm.Top = fm.Ascent = -need;
                    fm.Bottom = fm.Descent = fm.Top + size;
                }
                else
                {
                    fm.Top = fm.Ascent = -size;
                    fm.Bottom = fm.Descent = 0;
                }
            }
        }
    }
}
