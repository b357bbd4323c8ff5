// Stand-in for AndroidX.Core (ContextCompat, ActivityCompat with the permission answer from the host, NotificationCompat),
// AndroidX.CardView (CardView as a plain frame) and empty markers for AndroidX.Core.View, AndroidX.Core.Graphics and
// AndroidX.Lifecycle, which 007 imports without using.
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;

namespace AndroidX.Core.Content
{
    public static class ContextCompat
    {
        public static int GetColor(Context context, int id) => context.Resources.GetColor(id);
        public static ColorStateList GetColorStateList(Context context, int id) => context.Resources.GetColorStateList(id);
        /// <summary>Granted unless the host denied the permission (Host.DeniedPermissions).</summary>
        public static Permission CheckSelfPermission(Context context, string permission) => Host.IsGranted(permission) ? Permission.Granted : Permission.Denied;
    }
}

namespace AndroidX.Core.App
{
    public static class ActivityCompat
    {
        /// <summary>The answer comes from the UI loop, with the host's grants (Host.DeniedPermissions).</summary>
        public static void RequestPermissions(Activity activity, string[] permissions, int requestCode)
        {
            Host.PermissionRequests.Add(string.Join(",", permissions));
            Looper.MainLooper.Post(() => activity.OnRequestPermissionsResult(requestCode, permissions,
                permissions.Select(p => Host.IsGranted(p) ? Permission.Granted : Permission.Denied).ToArray()));
        }
        /// <summary>
        /// True whenever this permission is denied and any permission, not necessarily this one,
        /// has been requested before. Android answers from the user's past answers to this
        /// permission's dialog.
        /// </summary>
        public static bool ShouldShowRequestPermissionRationale(Activity activity, string permission) => !Host.IsGranted(permission) && Host.PermissionRequests.Count > 0;
    }

    public class NotificationCompat
    {
        public const int PriorityDefault = 0, PriorityHigh = 1, PriorityMax = 2;

        public class Builder : Java.Lang.Object
        {
            readonly Notification _n = new();
            public Builder(Context context, string channelId) { _n.ChannelId = channelId; }
            public Builder SetContentTitle(string? title) { _n.Title = title; return this; }
            public Builder SetContentText(string? text) { _n.Text = text; return this; }
            public Builder SetSmallIcon(int icon) { _n.SmallIcon = icon; return this; }
            public Builder SetNumber(int number) { _n.Number = number; return this; }
            public Builder SetColor(int argb) { _n.Color = argb; return this; }
            public Builder SetPriority(int priority) { _n.Priority = priority; return this; }
            public Builder SetAutoCancel(bool autoCancel) { _n.AutoCancel = autoCancel; return this; }
            public Builder SetWhen(long when) { _n.When = when; return this; }
            public Builder SetSound(Android.Net.Uri? sound) { _n.Sound = sound; return this; }
            public Builder SetContentIntent(PendingIntent? intent) { _n.ContentIntent = intent; return this; }
            /// <summary>
            /// Returns the one Notification that the setters fill, so later setter calls change
            /// notifications already built. AndroidX builds a new Notification on each call.
            /// </summary>
            public Notification Build() => _n;
        }
    }
}

namespace AndroidX.CardView.Widget
{
    public class CardView : Android.Widget.FrameLayout
    {
        public CardView(Context context) : base(context) { }
        public CardView(Context context, IAttributeSet? attrs) : base(context, attrs) { }
        public CardView(Context context, IAttributeSet? attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
    }
}

namespace AndroidX.Core.View { public sealed class AndroidXCoreViewMarker { } }
namespace AndroidX.Core.Graphics { public sealed class AndroidXCoreGraphicsMarker { } }
namespace AndroidX.Lifecycle { public sealed class AndroidXLifecycleMarker { } }
