/*
 * Firebase messaging service. Each refreshed token is passed to NotificationHelper for hub
 * registration. Each incoming message becomes a local notification that reopens MainActivity.
 * Title and body are read from the message data first, then from the notification block. Every
 * notification gets a fresh id, which serves as its tag, its intent extra and its PendingIntent
 * request code.
 */
using System;
using Android.App;
using Android.Content;
using Android.Media;
using Android.OS;
using AndroidX.Core.App;
using Firebase.Iid;
using Firebase.Messaging;
using Brivilor.Droid.Activities;
using System.Collections.Generic;

namespace Brivilor.Droid.Notifications
{
    [Service(Name = "com.brivilor.android.fr.BrivilorFirebaseMessagingService", Exported = false)]
    [IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT" })]
    [IntentFilter(new[] { "com.google.firebase.INSTANCE_ID_EVENT" })]
    public class BrivilorFirebaseMessagingService : FirebaseMessagingService
    {
        public BrivilorFirebaseMessagingService() { }

        // Every new token is registered with the hub right away, under the current user if one is
        // signed in.
        public override void OnNewToken(string p0)
        {
            base.OnNewToken(p0);

            NotificationHelper.SendTokenToServer(p0);
        }

        public override void OnMessageReceived(RemoteMessage p0)
        {
            base.OnMessageReceived(p0);

            // A null message still yields a notification, with an empty data map and the default
            // title.
            var messageData = p0?.Data ?? new Dictionary<string, string>();
            var notifData = p0?.GetNotification();

            // Data payload keys take priority over the notification block; the title falls back to
            // "Brivilor" and the body may stay null.
            var title = messageData.ContainsKey("title") ? messageData["title"] : notifData?.Title ?? "Brivilor";
            var message = messageData.ContainsKey("content") ? messageData["content"] : notifData?.Body;
            // A new Guid for each message means a later notification never replaces an earlier
            // one.
            var notifId = Guid.NewGuid().ToString();
            var soundUri = RingtoneManager.GetDefaultUri(RingtoneType.Notification);

            var intent = new Intent(ApplicationContext, typeof(MainActivity));
            // ClearTop with SingleTop brings back an existing MainActivity instead of stacking a
            // new one.
            intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
            intent.PutExtra("notifId", notifId);
            // The request code is derived from the per-message id, so each notification keeps
            // its own PendingIntent and extras.
            PendingIntent pendingIntent = PendingIntent.GetActivity(ApplicationContext, notifId.GetHashCode(), intent, PendingIntentFlags.UpdateCurrent | PendingIntentFlags.Immutable);

            // On Android 8 and later, this channel must already exist.
            // NotificationHelper.CreateNotificationChannel creates it during registration.
            var notificationBuilder = new NotificationCompat.Builder(this, NotificationHelper.CHANNEL_ID)
                                                            .SetSmallIcon(Resource.Drawable.ic_notify_icon)
                                                            .SetColor(Resource.Color.colorPrimaryAlpha)
                                                            .SetAutoCancel(false)
                                                            .SetSound(soundUri)
                                                            .SetContentTitle(title)
                                                            .SetContentText(message)
                                                            .SetContentIntent(pendingIntent)
                                                            .SetWhen(Java.Lang.JavaSystem.CurrentTimeMillis())
                                                            .SetPriority(NotificationCompat.PriorityMax);

            var notificationManager = (NotificationManager)GetSystemService(NotificationService);
            // Posted under tag notifId with id 1. NotificationHelper.ClearNotification cancels a
            // notification by the same tag and id pair.
            notificationManager.Notify(notifId, 1, notificationBuilder.Build());
        }
    }
}
