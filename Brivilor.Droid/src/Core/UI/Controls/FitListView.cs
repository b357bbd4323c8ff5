/*
 * A list view that grows to the full height of its items instead of scrolling. Assigning an
 * adapter hooks a data-set observer whose callback measures every item through the FitHeight
 * extension and writes the total into the layout height.
 */
using System;
using Android.Content;
using Android.Database;
using Android.Graphics;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Widget;
using Brivilor.Core;
using Brivilor.Droid.Core.Extensions;
using Brivilor.Droid.Core.IconFonts;
using Brivilor.Droid.Core.UI.Extensions;
using AndroidObject = Java.Lang.Object;

namespace Brivilor.Droid.Core.UI.Controls
{
	public class FitListView : ListView
	{
		public override IListAdapter Adapter
		{
			get => base.Adapter;

			set
			{
				if (Adapter == value)
					return;

				base.Adapter = value;

				// The height is recomputed only when the adapter reports a change, not at
				// assignment. The callback measures with one column and no spacing.
				Adapter?.RegisterDataSetObserver(new ActionDataSetObserver(() =>
				{
					this.FitHeight();
					App.Current.LogDebug($"FitHeight {Count} => {LayoutParameters.Height} => {MeasuredHeight}");
				}));
			}
		}

		public FitListView(Context context) : base(context)
		{
		}

		public FitListView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}

		public FitListView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
		{
		}

		public FitListView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
		{
		}

		protected FitListView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}
	}

	/// <summary>
	/// Adapts a delegate to DataSetObserver. Only OnChanged is forwarded, so invalidation
	/// notifications run nothing.
	/// </summary>
	public class ActionDataSetObserver : DataSetObserver
	{
		private Action _onChange;

		public ActionDataSetObserver(Action onChange)
		{
			_onChange = onChange;
		}


		public override void OnChanged()
		{
			_onChange?.Invoke();
		}
	}
}
