/*
 * A button whose text may contain brace-delimited icon tokens, which it turns into a spannable
 * with rendered icons; it can also take a custom font from layout attributes. Each text set from
 * outside is kept in _rawText. UpdateText re-parses that raw text through the shared icon parser
 * whenever the icon size or color, the view size, the attachment or the selected, enabled or
 * pressed state changes. This way the spans are rebuilt from the original tokens rather than from
 * an already parsed string. A flag guards UpdateText against the SetText calls it makes itself.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Widget;
using Brivilor.Core;
using Brivilor.Droid.Core.IconFonts;

namespace Brivilor.Droid.Core.UI.Controls
{
	public class FontButton : Button, IIconText
	{
		public Color TextColor => new Color(CurrentTextColor);
		double IIconText.TextSize => TextSize;

		private double? _iconSize;
		public double? IconSize
		{
			get => _iconSize;
			set
			{
				if (_iconSize != value)
				{
					_iconSize = value;
					UpdateText();
				}
			}
		}

		private Color? _iconColor;
		public Color? IconColor
		{
			get => _iconColor;
			set
			{
				if (_iconColor != value)
				{
					_iconColor = value;
					UpdateText();
				}
			}
		}

		//Interface
		string IIconText.Text
		{
			get { return base.Text; }
			set { base.Text = value; }
		}

		private string _rawText;
		private bool _isUpdatingText;

		// ***********************
		// IMPLEMENT ALL THE CONSTRUCTORS
		public FontButton(Context context, IAttributeSet attrs, int defStyle, int defStyleRes) : base(context, attrs, defStyle, defStyleRes)
		{
			Initialize(attrs);
		}
		public FontButton(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
		{
			Initialize(attrs);
		}
		public FontButton(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			Initialize(attrs);
		}
		public FontButton(Context context) : base(context)
		{
			Initialize(null);
		}
		public FontButton(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
		{
			Initialize(null);
		}

		/// <summary>
		/// An icon attribute wins over a font name: when fontIcon is set, its token becomes the
		/// text and the font attribute is never read. The finally block still recycles the typed
		/// array on that early return. The current typeface style is kept when switching to the
		/// custom font.
		/// </summary>
		private void Initialize(IAttributeSet attrs)
		{
			if (IsInEditMode)
				return;

			Android.Content.Res.TypedArray a = null;
			try
			{
				a = Context.ObtainStyledAttributes(attrs, Resource.Styleable.FontButton);

				if (a != null)
				{
					var iconName = a.GetString(Resource.Styleable.FontButton_fontIcon);
					if (!string.IsNullOrEmpty(iconName))
					{
						SetIcon(iconName);
						return;
					}

					var fontFamilyName = a.GetString(Resource.Styleable.FontButton_fontName);
					if (!string.IsNullOrEmpty(fontFamilyName))
					{
						Typeface font = UI.Helpers.FontManager.GetFont(Context, fontFamilyName);
						var fontStyle = TypefaceStyle.Normal;
						var textSize = TextSize;
						if (Typeface != null)
							fontStyle = Typeface.Style;

						if (font != null)
						{
							SetTypeface(font, fontStyle);
						}
						else
						{
							App.Current.LogDebug($"Could not create a font from asset: {fontFamilyName}");
						}
					}
				}
			}
			finally
			{
				if (a != null)
					a.Recycle();
			}

		}

		public void SetIcon(string faIcon)
		{
			if (!string.IsNullOrEmpty(faIcon))
				Text = faIcon;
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
			SetAllCaps(false);
			UpdateText();
		}

		public override void SetText(Java.Lang.ICharSequence text, BufferType type)
		{
			base.SetText(text, type);
			// IconStringBuilder values are not stored as raw text, so only plain text set by
			// callers is kept for later re-parsing.
			if (!(text is IconStringBuilder))
			{
				_rawText = text?.ToString();
				UpdateText();
			}
		}

		public void UpdateText()
		{
			// Text = _rawText below goes back through SetText, which would call UpdateText again;
			// this flag makes that nested call return at once.
			if (_isUpdatingText)
				return;

			_isUpdatingText = true;

			var reg = new System.Text.RegularExpressions.Regex(@"{.*?}");

			var text = _rawText ?? Text ?? "";

			// The lazy pattern matches the shortest brace pair, as in "Save {icon}". Text without
			// any braces is left exactly as it is.
			if (reg.IsMatch(text))
			{
				_rawText = text;
				Text = _rawText;

				SetText(ParseIcons(), BufferType.Spannable);
			}

			_isUpdatingText = false;
		}

		public override bool Selected
		{
			get { return base.Selected; }
			set
			{
				if (base.Selected != value)
				{
					base.Selected = value;
					UpdateText();
				}
			}
		}

		public override bool Enabled
		{
			get { return base.Enabled; }
			set
			{
				if (base.Enabled != value)
				{
					base.Enabled = value;
					UpdateText();
				}
			}
		}

		public override bool Pressed
		{
			get { return base.Pressed; }
			set
			{
				if (base.Pressed != value)
				{
					base.Pressed = value;
					UpdateText();
				}
			}

		}
	}
}
