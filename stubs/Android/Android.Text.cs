// Stand-in for Android.Text (+ Style, Method): spannable text that keeps its spans, Html.FromHtml (tags stripped),
// TextUtils, TextPaint and the text-change event arguments.
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Android.Graphics;
using Java.Lang;

namespace Android.Text
{
    [Flags]
    public enum SpanTypes { InclusiveExclusive = 17, InclusiveInclusive = 18, ExclusiveExclusive = 33, ExclusiveInclusive = 34, Paragraph = 51 }

    public interface ISpanned : ICharSequence
    {
        /// <summary>
        /// Implementers that do not override these report no spans and -1 for every start and end,
        /// and SpannableStringBuilder is one of them. Android's SpannableStringBuilder returns its
        /// attached spans and their bounds.
        /// </summary>
        Java.Lang.Object[] GetSpans(int start, int end, Java.Lang.Class? kind) => Array.Empty<Java.Lang.Object>();
        int GetSpanStart(Java.Lang.Object tag) => -1;
        int GetSpanEnd(Java.Lang.Object tag) => -1;
    }
    public interface ISpannable : ISpanned
    {
        void SetSpan(Java.Lang.Object? what, int start, int end, SpanTypes flags);
        void RemoveSpan(Java.Lang.Object? what) { }
    }
    public interface IEditable : ISpannable { }

    /// <summary>Text with spans (kept as (span, start, end) for whoever looks).</summary>
    public class SpannableStringBuilder : Java.Lang.Object, IEditable
    {
        readonly StringBuilder _text = new();
        readonly List<(Java.Lang.Object span, int start, int end, SpanTypes flags)> _spans = new();

        public SpannableStringBuilder() { }
        public SpannableStringBuilder(string? text) { _text.Append(text); }
        public SpannableStringBuilder(ICharSequence? text) { _text.Append(text?.ToString()); }

        public IReadOnlyList<(Java.Lang.Object span, int start, int end, SpanTypes flags)> Spans => _spans;

        public SpannableStringBuilder Append(char c) { _text.Append(c); return this; }
        public SpannableStringBuilder Append(string? s) { _text.Append(s); return this; }
        public SpannableStringBuilder Append(ICharSequence? s)
        {
            int offset = _text.Length;
            _text.Append(s?.ToString());
            if (s is SpannableStringBuilder other) foreach (var sp in other._spans) _spans.Add((sp.span, sp.start + offset, sp.end + offset, sp.flags));
            return this;
        }
        public SpannableStringBuilder Append(ICharSequence? s, Java.Lang.Object what, SpanTypes flags)
        {
            int start = _text.Length;
            Append(s);
            SetSpan(what, start, _text.Length, flags);
            return this;
        }
        public int Length() => _text.Length;
        public char CharAt(int index) => _text[index];
        /// <summary>
        /// There is no bounds check and no replacement of an existing span. Android throws for an
        /// out-of-range start or end, and moves a span that is already attached instead of adding
        /// it a second time.
        /// </summary>
        public virtual void SetSpan(Java.Lang.Object? what, int start, int end, SpanTypes flags) { if (what != null) _spans.Add((what, start, end, flags)); }
        public void RemoveSpan(Java.Lang.Object? what) => _spans.RemoveAll(s => s.span == what);
        public override string ToString() => _text.ToString();
    }

    public static class Html
    {
        /// <summary>The text of the HTML: tags dropped, line breaks for br/p, entities decoded.</summary>
        public static ISpanned FromHtml(string? source)
        {
            // Only text comes back, with no style spans; Android's Html.fromHtml turns tags such
            // as b, i and font into spans.
            var s = Regex.Replace(source ?? "", @"<\s*(br|/p|/div)\s*/?>", "\n", RegexOptions.IgnoreCase);
            s = Regex.Replace(s, "<[^>]+>", "");
            return new SpannableStringBuilder(WebUtility.HtmlDecode(s));
        }
    }

    public static class TextUtils
    {
        public static bool IsEmpty(string? s) => string.IsNullOrEmpty(s);

        public sealed class TruncateAt : Java.Lang.Object
        {
            readonly string _name;
            TruncateAt(string name) { _name = name; }
            public static TruncateAt End { get; } = new("END");
            public override string ToString() => _name;
        }
    }

    public class TextPaint : Paint
    {
        public TextPaint() { }
        public TextPaint(PaintFlags flags) : base(flags) { }
        /// <summary>
        /// Starts at 2, where Android's TextPaint density starts at 1.
        /// </summary>
        public float Density { get; set; } = 2f;
    }

    public class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(IEnumerable<char> text, int start, int before, int after) { Text = text; Start = start; BeforeCount = before; AfterCount = after; }
        public IEnumerable<char> Text { get; }
        public int Start { get; }
        public int BeforeCount { get; }
        public int AfterCount { get; }
    }

    public class AfterTextChangedEventArgs : EventArgs
    {
        public AfterTextChangedEventArgs(IEditable editable) { Editable = editable; }
        public IEditable Editable { get; }
    }
}

namespace Android.Text.Style
{
    public abstract class CharacterStyle : Java.Lang.Object
    {
        public abstract void UpdateDrawState(TextPaint tp);
    }

    public abstract class MetricAffectingSpan : CharacterStyle
    {
        public abstract void UpdateMeasureState(TextPaint textPaint);
    }

    public class ForegroundColorSpan : CharacterStyle
    {
        public ForegroundColorSpan(Color color) { ForegroundColor = color.ToArgb(); }
        public int ForegroundColor { get; }
        public override void UpdateDrawState(TextPaint tp) => tp.Color = new Color(ForegroundColor);
    }

    public class AbsoluteSizeSpan : MetricAffectingSpan
    {
        public AbsoluteSizeSpan(int size) : this(size, false) { }
        public AbsoluteSizeSpan(int size, bool dip) { Size = size; Dip = dip; }
        public int Size { get; }
        public bool Dip { get; }
        public override void UpdateDrawState(TextPaint tp) => tp.TextSize = Dip ? Size * tp.Density : Size;
        public override void UpdateMeasureState(TextPaint tp) => UpdateDrawState(tp);
    }

    public interface ILineHeightSpan
    {
        void ChooseHeight(ICharSequence text, int start, int end, int spanstartv, int lineHeight, Paint.FontMetricsInt fm);
    }

    public interface ILineHeightSpanWithDensity : ILineHeightSpan
    {
        void ChooseHeight(ICharSequence text, int start, int end, int spanstartv, int lineHeight, Paint.FontMetricsInt fm, TextPaint paint);
    }
}
