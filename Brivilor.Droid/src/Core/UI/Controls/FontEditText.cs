/*
 * An edit text that takes an optional custom font and three validation messages from layout
 * attributes. The messages are read back by the form validation code when it shows an error for
 * the field.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using Brivilor.Core;
using Brivilor.Droid.Core.UI.Helpers;
using Google.Android.Material.TextField;
using Brivilor.Droid.Core.UI.Validation;

namespace Brivilor.Droid.Core.UI.Controls
{
	public class FontEditText : EditText, IValidatedField
	{
		private const float DEFAULT_FONT_SIZE = 14f;

		public string RequiredMessage { get; set; }
		public string InvalidMessage { get; set; }
		public string LengthInvalidMessage { get; set; }

		public FontEditText(Context context, IAttributeSet attrs, int defStyle, int defStyleRes) : base(context, attrs, defStyle, defStyleRes)
		{
			Initialize(attrs);
		}

		public FontEditText(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
		{
			Initialize(attrs);
		}

		public FontEditText(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			Initialize(attrs);
		}

		public FontEditText(Context context) : base(context)
		{
			Initialize(null);
		}

		public FontEditText(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
		{
			Initialize(null);
		}

		private void Initialize(IAttributeSet attrs)
		{
			if (IsInEditMode)
				return;

			Android.Content.Res.TypedArray a = null;
			try
			{
				a = Context.ObtainStyledAttributes(attrs, Resource.Styleable.FontTextView);

				if (a != null)
				{
					var fontFamilyName = a.GetString(Resource.Styleable.FontTextView_fontName);
					if (!string.IsNullOrEmpty(fontFamilyName))
					{
						Typeface font = FontManager.GetFont(Context, fontFamilyName);
						var fontStyle = TypefaceStyle.Normal;
						var textSize = TextSize;
						if (Typeface != null)
							fontStyle = Typeface.Style;

						// When the asset cannot be loaded, the existing typeface stays and only a
						// debug line is logged.
						if (font != null)
						{
							SetTypeface(font, fontStyle);
						}
						else
						{
							App.Current.LogDebug($"Could not create a font from asset: {fontFamilyName}");
						}
					}

					// The first typed array is recycled and cleared before the second is obtained.
					// The finally block then recycles only the array still held, even if obtaining
					// the second one throws.
					a.Recycle();
					a = null;
				}

				// Each message is null when its attribute is absent, which makes
				// UpdateFormUIFromState fall back to its built-in text.
				a = Context.ObtainStyledAttributes(attrs, Resource.Styleable.FieldValidation);
				if (a != null)
				{
					RequiredMessage = a.GetString(Resource.Styleable.FieldValidation_requiredMessage);
					LengthInvalidMessage = a.GetString(Resource.Styleable.FieldValidation_lengthInvalidMessage);
					InvalidMessage = a.GetString(Resource.Styleable.FieldValidation_invalidMessage);
				}
			}
			finally
			{
				if (a != null)
					a.Recycle();
			}
		}
	}
}
