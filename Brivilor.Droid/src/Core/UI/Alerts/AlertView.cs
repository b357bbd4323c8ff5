/*
 * AlertDialog subclass. The single-context constructor passes theme 0, which leaves the platform
 * to use its default dialog theme.
 */
#nullable disable

using Android.App;
using Android.Content;
using Brivilor.Core.Helpers;

namespace Brivilor.Droid.Core.UI.Alerts
{
    /// <summary>
    /// Basic regular alert
    /// </summary>
    public class AlertView : AlertDialog
    {
        public AlertView(Context context) : this(context, 0)
        {

        }

        public AlertView(Context context, int theme) : base(context, theme)
        {
            
        }
    }
}
