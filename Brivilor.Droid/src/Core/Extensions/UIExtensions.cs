/*
 * Android helpers for running code on the UI thread, mapping image names to drawable ids, limiting
 * DatePicker ranges and converting between dp and pixels. InvokeOnMainThread posts work with
 * RunOnUiThread. When the calling thread has no SynchronizationContext, it also blocks until the
 * action has finished. The Fragment overload forwards to it through the fragment's activity.
 */
using Android.Animation;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Hardware.Display;
using Android.Opengl;
using Android.Util;
using Android.Views;
using Android.Widget;
using Java.Lang;
using Java.Security;
using Brivilor.Core;
using Brivilor.Core.Helpers;
using Brivilor.Core.UI.Binders;
using Brivilor.Droid.Core.Helpers;
using Brivilor.Droid.Core.UI.Alerts;
using Brivilor.Droid.Resources;
using System;
using System.Threading;
using AlertDialog = Android.App.AlertDialog;
using Point = System.Drawing.Point;

namespace Brivilor.Droid.Core.Extensions
{
    public static class UIExtensions
	{
		static int _idx = 1;
		public static void InvokeOnMainThread(this Activity activity, Action action, string logActionName = null)
		{
			int msgIdx = _idx++;
			var time = DateTime.Now;

			// A thread with no SynchronizationContext makes the caller wait on an AutoResetEvent
			// until the action completes. A thread that has a context gets an immediate return
			// while the action is still queued.
			var shouldLock = SynchronizationContext.Current == null;
			var done = shouldLock ? new AutoResetEvent(false) : null;
            activity.RunOnUiThread(() =>
            {
                try
                {
                    action?.Invoke();
                }
                catch (IllegalStateException ex)
                {
                    // We can't do anything about these as they are internal to Android
                    Brivilor.Core.App.Current.LogError(ex);
                }
                catch (System.Exception ex)
                {
                    // Any other exception is logged and rethrown on the UI thread. The finally
                    // block still signals, so a waiting caller is always released.
                    Brivilor.Core.App.Current.LogError(ex);
                    throw;
                }
                finally
                {
                    if (shouldLock)
                    {
                        done.Set();
                    }
                }
            });

			// Wait for main thread to complete action
			if (shouldLock)
			{
				done.WaitOne();
				done.Dispose();
			}
		}

		/// <summary>
		/// Invokes the on main thread.
		/// </summary>
		/// <param name="fragment">Fragment.</param>
		/// <param name="action">Action.</param>
		/// <param name="logActionName"></param>
		public static void InvokeOnMainThread(this AndroidX.Fragment.App.Fragment fragment, Action action, string logActionName = null)
		{
			var activity = fragment.Activity;
			// A detached fragment has no activity, so the action is dropped without running.
			if (activity == null)
				return;

			InvokeOnMainThread(activity, action, logActionName);
		}

		public static string GetImageResourceName(string name)
		{
			// Converts names to Android resource naming: hyphens become underscores, so
			// "arrow-left" gives "arrow_left". "new", a Java keyword that cannot be a resource
			// name, becomes "new_item". A null name stays null.
			var resName = name?.Replace("-", "_");
			if (string.Equals(resName, "new"))
				resName = "new_item";

			return resName;
		}

		public static int GetImageIdentifier(this Android.Content.Res.Resources resources, string imageName, string packageName)
		{
			var imgName = GetImageResourceName(imageName);
			// GetIdentifier returns 0 when no drawable with that name exists in the package.
			return resources.GetIdentifier(imgName, "drawable", packageName);
		}

        public static void SetMinDate(this DatePicker picker, DateTime dt)
        {
            // DatePicker limits are milliseconds since the Unix epoch, so a value one day after
            // the baseline gives 86,400,000. The DateTime Kind is ignored in the subtraction, so a
            // local time is counted as if it were UTC.
            var baseLine = new DateTime(1970, 1, 1);
            if (dt.CompareTo(baseLine) < 0)
            {
                throw new ArgumentException("Must be >= Java's min DateTime of 1/1970");
            }

            var difference = dt - baseLine;
            picker.MinDate = (long)difference.TotalMilliseconds;
        }

        public static void SetMaxDate(this DatePicker picker, DateTime dt)
        {
            // Same epoch conversion and range check as SetMinDate, applied to the upper limit.
            var baseLine = new DateTime(1970, 1, 1);
            if (dt.CompareTo(baseLine) < 0)
            {
                throw new ArgumentException("Must be >= Java's min DateTime of 1/1970");
            }

            var difference = dt - baseLine;
            picker.MaxDate = (long)difference.TotalMilliseconds;
        }

        public static float PxFromDp(this Android.Content.Context context, float dp)
        {
            // Density is the display scale factor; for example, 1.5 turns 10 dp into 15 px.
            // DpFromPx divides by the same factor.
            return dp * context.Resources.DisplayMetrics.Density;
        }

        public static float DpFromPx(this Android.Content.Context context, float px)
        {
            return px / context.Resources.DisplayMetrics.Density;
        }

        public static int GetStatusBarHeight(this Android.Content.ContextWrapper context)
        {
            int result = 0;
            // Reads the platform's status_bar_height dimension. The result stays 0 when that
            // identifier is not found.
            int resourceId = context.Resources.GetIdentifier("status_bar_height", "dimen", "android");
            if (resourceId > 0)
            {
                result = context.Resources.GetDimensionPixelSize(resourceId);
            }
            return result;
        }
    }
}
