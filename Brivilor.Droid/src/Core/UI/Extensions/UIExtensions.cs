/*
 * Extension helpers that size list and grid views to their full content, locate an item's view,
 * adjust layout parameters, show validation errors, hide the soft keyboard and apply action button
 * styles. FitHeight measures every adapter item off-screen and writes the total into the layout
 * height. Validation errors go to an enclosing TextInputLayout when there is one, otherwise onto
 * the view itself.
 */
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Views;
using Android.Widget;

using Brivilor.Droid.Core.IconFonts;
using Brivilor.Droid.Core.UI.Validation;
using Google.Android.Material.TextField;
using AndroidX.Fragment.App;
using Android.App;
using Android.Graphics;
using AndroidX.Core.Content;
using Android.Views.InputMethods;
using System;
using Brivilor.Core.UI.Validation;
using Brivilor.Core.Validation;
using Brivilor.Droid.Resources;
using AndroidX.Lifecycle;
using Android.Database;
using Android.Animation;
using Brivilor.Core;
using Brivilor.Droid.Core.Extensions;
using Android.Runtime;

namespace Brivilor.Droid.Core.UI.Extensions
{
    public static class UIExtensions
    {
		/// <summary>
		/// Uses the grid's own column count, so each row is as tall as its tallest cell.
		/// </summary>
		public static void FitHeight(this GridView gridView, int? defaultWidth = null)
		{
			gridView.FitHeight(defaultWidth, gridView.NumColumns);
		}


		public static void FitHeight(this AbsListView listView, int? defaultWidth = null, int nbColumns = 1, int spacerSize = 0)
		{
			if (listView.Adapter == null)
				return;

			// A view not yet laid out has width 0. The caller's default width is used then, and
			// 620 when that is also missing or 0.
			var width = (listView.Width == 0 && defaultWidth.HasValue) ? defaultWidth.Value : listView.Width;
			if (width == 0)
				width = 620;

			int totalHeight = 0,
				widthPerView = (int)System.Math.Floor((double)width / nbColumns),
				count = listView.Adapter.Count,
				maxWidth = 0,
				maxHeight = 0,
				loopTotalHeight = 0;
			for (int i = 0; i < count; i++)
			{

				// A fresh view is built for each position with no recycled view, then measured at
				// the exact column width with unbounded height.
				var view = listView.Adapter.GetView(i, null, listView);
				view.Measure(
					View.MeasureSpec.MakeMeasureSpec(widthPerView, MeasureSpecMode.Exactly),
					View.MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified)
				);

				if (maxWidth < view.MeasuredWidth)
					maxWidth = view.MeasuredWidth;

				if (maxHeight < view.MeasuredHeight)
					maxHeight = view.MeasuredHeight;

				if (loopTotalHeight < view.MeasuredHeight)
					loopTotalHeight = view.MeasuredHeight;

				// The total sums the tallest item of each row, and the else branch adds a partial
				// last row. With 2 columns and heights 40, 60, 50, 30, 70, the rows give 60 + 50 +
				// 70 = 180; a spacer of 8 then adds 8 × 4, for 212.
				if ((i + 1) % nbColumns == 0)
				{
					totalHeight += loopTotalHeight;
					loopTotalHeight = 0;
				}
				else if (i == count - 1)
				{
					totalHeight += loopTotalHeight;
				}
			}
			var layoutParams = listView.LayoutParameters;
			layoutParams.Height = totalHeight + spacerSize * (listView.Adapter.Count - 1);
			listView.LayoutParameters = layoutParams;
			listView.RequestLayout();
		}

        public static View GetViewByPosition(this ListView listView, int pos)
        {
            // Positions from FirstVisiblePosition to the last attached child map to a child: with
            // first visible 10 and 5 children, position 12 is child 2. Other positions get a newly
            // created adapter view that is not part of the list.
            int firstListItemPosition = listView.FirstVisiblePosition;
            int lastListItemPosition = firstListItemPosition + listView.ChildCount - 1;

            if (pos < firstListItemPosition || pos > lastListItemPosition)
                return listView.Adapter.GetView(pos, null, listView);
            else
            {
                int childIndex = pos - firstListItemPosition;
                return listView.GetChildAt(childIndex);
            }
        }

		public static void SetRelativeLayoutParametersHeight(this View view, int height)
		{
            ViewGroup.LayoutParams rl = view.LayoutParameters;
            if (rl == null)
                rl = new LinearLayout.LayoutParams(-1, height);

			rl.Height = height;
			view.LayoutParameters = rl;
			view.Invalidate();
			view.RefreshDrawableState();
		}

		public static void SetLinearLayoutColumn(this View view, bool multiColumn)
		{
			ViewGroup.LayoutParams rl = view.LayoutParameters;
            if (rl == null)
                rl = new LinearLayout.LayoutParams(-1, -2);

			// A width of 0 lets a weighted LinearLayout share space among columns, while a single
			// column fills the parent (-1). The height wraps content (-2).
			rl.Width = multiColumn ? 0 : -1;
			rl.Height = -2;
			view.LayoutParameters = rl;
			view.Invalidate();
		}


		public static void UpdateFormUIFromState(this View view, UIValidationState state, IEnumerable<IValidationResult> results)
		{
			// Clearing applies to any view, but errors are shown only on IValidatedField views;
			// other views keep whatever error they had.
			if (state == UIValidationState.Unknow || results == null || results.All(r => r.Success))
			{
				SetErrorMessage(view, null);
				return;
			}

			if (!(view is IValidatedField validatedFieldGeneric))
				return;

			var errors = results.OfType<IValidationError>();

			// A required-rule failure takes precedence over a length failure, which takes
			// precedence over any other failure. Each uses the field's own message or a built-in
			// French default.
			if (errors.FirstOrDefault(error => error.RuleKey == "_required") is IValidationError requiredError)
			{
				SetErrorMessage(view, validatedFieldGeneric.RequiredMessage ?? "Le champ est requis");
			}
			else if (errors.FirstOrDefault(error => error.RuleKey == "_length") is IValidationError lengthError)
			{
				SetErrorMessage(view, validatedFieldGeneric.LengthInvalidMessage ?? "La longueur du champ est incorrecte");
			}
			else
			{
				SetErrorMessage(view, validatedFieldGeneric.InvalidMessage ?? "Valeur incorrecte");
			}
		}

		static void SetErrorMessage(View view, string errorMessage)
		{
			// The grandparent check matches an edit text held in a TextInputLayout's inner frame.
			// A null message also disables the layout's error display.
			if (view.Parent.Parent is TextInputLayout textInputLayout)
			{
				textInputLayout.ErrorEnabled = errorMessage != null;
				textInputLayout.Error = errorMessage;
			}
			else
			{
				if (view is TextView textView)
					textView.Error = errorMessage;
				else if (view is CheckBox checkBoxView)
					checkBoxView.Error = errorMessage;
				else if (view is EditText editTextView)
					editTextView.Error = errorMessage;
			}
		}

		public static void CloseKeyboard(this AndroidX.Fragment.App.Fragment fragment)
		{
			if (fragment.Activity != null)
				fragment.Activity.CloseKeyboard();
		}

		public static void CloseKeyboard(this Activity activity)
		{
			// The focused view's window token tells the input manager which window's keyboard to
			// hide. With nothing focused, the keyboard is left alone.
			if (activity.CurrentFocus != null)
				((InputMethodManager)activity.GetSystemService(Context.InputMethodService)).HideSoftInputFromWindow(activity.CurrentFocus.WindowToken, HideSoftInputFlags.NotAlways);
		}


		public static void SetActionButtonTheme(this Button btn, bool small = false)
		{
			btn.SetTextColor(ContextCompat.GetColorStateList(btn.Context, Resource.Drawable.btn_action_text_color));
			btn.SetBackgroundResource(Resource.Drawable.btn_action);

			// Padding is 24 × 10 dp, or 12 × 5 dp for small buttons, converted to pixels. A new
			// layout pass is requested because padding changes the button's size.
			var paddingX = (int)btn.Context.PxFromDp(small ? 12 : 24);
			var paddingY = (int)btn.Context.PxFromDp(small ? 5 : 10);

			btn.SetPadding(paddingX, paddingY, paddingX, paddingY);
			btn.Invalidate();
			btn.RequestLayout();
		}

		public static void SetHighlightedActionButtonTheme(this Button btn, bool small = false)
		{
			btn.SetTextColor(ContextCompat.GetColorStateList(btn.Context, Resource.Drawable.btn_action_highlighted_text_color));
			btn.SetBackgroundResource(Resource.Drawable.btn_action_highlighted);

			var paddingX = (int)btn.Context.PxFromDp(small ? 12 : 24);
			var paddingY = (int)btn.Context.PxFromDp(small ? 5 : 10);

			btn.SetPadding(paddingX, paddingY, paddingX, paddingY);
			btn.Invalidate();
			btn.RequestLayout();
		}

		public static Typeface GetDefaultFont(bool bold, Context context = null)
		{
			return Typeface.Create(bold ? Typeface.DefaultBold : Typeface.Default, bold ? TypefaceStyle.Bold : TypefaceStyle.Normal);
		}
	}
}
