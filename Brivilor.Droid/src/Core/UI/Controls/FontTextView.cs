/*
 * TextView that applies a custom font named in its FontTextView style attributes and renders text
 * containing brace placeholders through ParseIcons. Text set from outside is kept in _rawText.
 * When that text contains a {…} pair, UpdateText replaces the displayed text with the parsed
 * spannable. A flag stops the nested SetText calls made by UpdateText from starting another pass.
 * Attaching to a window, a size change, or a new IconSize or IconColor each rerun UpdateText.
 */
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Widget;
using Brivilor.Core;
using Brivilor.Droid.Core.IconFonts;
using Brivilor.Droid.Core.UI.Helpers;
using System;
using System.Text.RegularExpressions;

namespace Brivilor.Droid.Core.UI.Controls
{
    public class FontTextView : TextView
    , IIconText
    {
        const float DEFAULT_FONT_SIZE = 14.0f;

        /// <summary>
        /// Explicit members expose the TextView's own size and text through IIconText without
        /// clashing with TextView's members of the same names.
        /// </summary>
        double IIconText.TextSize => TextSize;
        string IIconText.Text
        {
            get => Text;
            set => Text = value;
        }

		public Android.Graphics.Color TextColor { get => new Android.Graphics.Color(CurrentTextColor); }

		double? _iconSize;
		/// <summary>
		/// Both setters rerun UpdateText only when the value actually changes.
		/// </summary>
		public double? IconSize { get => _iconSize; set { if (_iconSize != value) { _iconSize = value; UpdateText(); } } }
		Android.Graphics.Color? _iconColor;
		public Android.Graphics.Color? IconColor { get => _iconColor; set { if (_iconColor != value) { _iconColor = value; UpdateText(); } } }

		public FontTextView(Context context, IAttributeSet attrs, int defStyle, int defStyleRes)
            : base(context, attrs, defStyle, defStyleRes)
        {
            Initialize(attrs);
        }

        public FontTextView(Context context, IAttributeSet attrs, int defStyle)
            : base(context, attrs, defStyle)
        {
            Initialize(attrs);
        }

        public FontTextView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            Initialize(attrs);
        }

        public FontTextView(Context context)
            : base(context)
        {
            Initialize(null);
        }

        public FontTextView()
            : base((Context)null)
        {
            Initialize(null);
        }

        /// <summary>
        /// Used when Java hands an existing native object to .NET; no attribute set is available,
        /// so no font attribute is read.
        /// </summary>
        public FontTextView(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
        {
            Initialize(null);
        }
        
        private void Initialize(IAttributeSet attrs)
        {
            // Layout previews in edit mode skip font loading.
            if (IsInEditMode)
            {
                return;
            }

            var array = this.Context.ObtainStyledAttributes(attrs, Droid.Resource.Styleable.FontTextView);
            
            try
            {
                if (array != null)
                {
                    // Index 0 is the first attribute of the FontTextView styleable, read as the
                    // font name that is passed to FontManager.
                    var font = array.GetString(0);

                    if (!string.IsNullOrEmpty(font))
                    {
                        var typeface = FontManager.GetFont(Context, font);
                        if (typeface == null)
                        {
                            // If no typeface is found the method returns here, and the finally
                            // block still recycles the array.
                            return;
                        }

                        var tfStyle = TypefaceStyle.Normal;

                        var isTextSet = TextSize > 0;
                        if (Typeface != null)
                        {
                            // The view's current style, such as bold set in XML, is kept when the
                            // new typeface is applied.
                            tfStyle = Typeface.Style;
                        }

                        if (typeface != null)
                        {
                            SetTypeface(typeface, tfStyle);
                        }
                        else
                        {
                            Brivilor.Core.App.Current.LogDebug($"Could not create a font from asset: {font}");
                        }
                    }
                }
            }
            finally
            {
                // The TypedArray is recycled on every exit path once its values are read.
                array?.Recycle();
            }
        }

        public ISpannable ParseIcons()
        {
            return this.DoParseIcons();
        }

        protected override void OnAttachedToWindow()
        {
            base.OnAttachedToWindow();

            UpdateText();
        }

        protected override void OnDetachedFromWindow()
        {
            base.OnDetachedFromWindow();
        }

        protected override void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
			base.OnSizeChanged(w, h, oldw, oldh);

			this.SetAllCaps(false);

			UpdateText();
        }

        string _rawText;
        public override void SetText(Java.Lang.ICharSequence text, BufferType type)
        {
            base.SetText(text, type);

            // IconStringBuilder values are not recorded as raw text. Any other text is stored in
            // _rawText and then parsed.
            if (!(text is IconStringBuilder))
            {
                _rawText = text?.ToString();

                UpdateText();
            }
        }

		bool _isUpdatingText = false;
		public void UpdateText()
        {
            // Re-entry guard. Assigning Text and calling SetText below both re-enter SetText,
            // which calls UpdateText again.
            if (_isUpdatingText)
            {
                return;
            }

            _isUpdatingText = true;

            // Matches the shortest brace pair; for example, "Save {x}" matches, while "Save" does
            // not and is left unchanged.
            var regex = new Regex("{.*?}");
            // _rawText takes priority over the displayed Text, so reparsing starts from the source
            // placeholders rather than from rendered spans.
            var text = _rawText ?? Text ?? string.Empty;
            if (regex.IsMatch(text))
            {
                _rawText = text;
				// Plain raw text is set first and then replaced by the parsed spannable. The guard
				// flag keeps both nested SetText calls from recursing.
				Text = _rawText;
				SetText(ParseIcons(), BufferType.Spannable);
            }

            _isUpdatingText = false;
        }
    }
}
