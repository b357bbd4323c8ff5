/*
 * Push registration and local notification utilities. RegisterNotifications checks for Play
 * services, creates the channels, and fetches the Firebase instance token. SendTokenToServer first
 * unregisters the token from the Azure Notification Hub, then registers it again, tagged with the
 * signed-in user's id when there is one. The hub client is created lazily from the app's
 * configuration. A separate low-importance channel carries one notification whose number serves as
 * the app badge count.
 */
using System;

using Android;
using Android.App;
using Android.Content;
using Android.Gms.Common;
using Android.Gms.Tasks;
using Android.OS;
using AndroidX.Core.App;
using Java.Lang;
using WindowsAzure.Messaging;
using Firebase.Iid;
using System.Threading.Tasks;
using Brivilor.Core.Helpers;

namespace Brivilor.Droid.Notifications
{
    public class NotificationRegistrationListener : Java.Lang.Object, IOnSuccessListener, IOnFailureListener
    {
        Action<string> _onSuccess;
        Action<Java.Lang.Exception> _onError;

        public NotificationRegistrationListener(Action<string> onSuccess, Action<Java.Lang.Exception> onError)
        {
            _onSuccess = onSuccess;
            _onError = onError;
        }

        public void OnSuccess(Java.Lang.Object result)
        {
            // The token is read by calling getToken on the result object through Java reflection.
            // A null at any step yields a null token, which is still passed on.
            string token = result?.Class?.GetMethod("getToken")?.Invoke(result)?.ToString();

            _onSuccess?.Invoke(token);
        }

        public void OnFailure(Java.Lang.Exception e)
        {
            _onError?.Invoke(e);
        }
    }

    public static class NotificationHelper
    {
        static NotificationHub _hub;
        internal static readonly string CHANNEL_ID = "brivilor_notification_channel";
        internal static readonly string COUNT_CHANNEL_ID = "brivilor_notification_count_channel";
        /// <summary>
        /// Built on first use from the app's hub name, listen connection string and main context,
        /// then reused for the rest of the process.
        /// </summary>
        static NotificationHub Hub => _hub ??= new NotificationHub(BrivilorDroidApp.Current.HubAzureConfiguration.NotificationHubName, BrivilorDroidApp.Current.HubAzureConfiguration.listenConnectionString, BrivilorDroidApp.Current.MainContext);


        public static void RegisterNotifications(Context context, Action<string> onSuccess = null, Action<Java.Lang.Exception> onError = null)
        {
            if (!IsPlayServicesAvailable(context))
            {
                // With Play services missing, onError receives a null exception and no channel or
                // token work is done.
                onError?.Invoke(null);
                return;
            }

            // Channels are created before the token is requested.
            CreateNotificationChannel(context);

            NotificationRegistrationListener _notificationListener = new NotificationRegistrationListener(token =>
            {
                BrivilorDroidApp.Current.LogDebug($"Firebase token received: {token}");
                onSuccess?.Invoke(token);
                // The caller's callback runs before the token is sent to the server.
                SendTokenToServer(token);

            }, error =>
            {
                BrivilorDroidApp.Current.LogError(error, "Error obtening firebase token");
                onError?.Invoke(error);
            });
            // One listener object receives both the success and the failure outcome.
            FirebaseInstanceId.Instance.GetInstanceId()
                .AddOnSuccessListener(_notificationListener)
                .AddOnFailureListener(_notificationListener);
        }

        public static bool IsPlayServicesAvailable(Context context)
        {
            int resultCode = GoogleApiAvailability.Instance.IsGooglePlayServicesAvailable(context);
            if (resultCode == ConnectionResult.Success)
                return true;

            // Logs the readable error text when the problem can be fixed by the user, and "device
            // not supported" otherwise.
            BrivilorDroidApp.Current.LogInfo($"Error registering notifications : {(GoogleApiAvailability.Instance.IsUserResolvableError(resultCode) ? GoogleApiAvailability.Instance.GetErrorString(resultCode) : "device not supported")}");
            return false;
        }

        static void CreateNotificationChannel(Context context)
        {
            // Channels exist only from API 26 (Android O). On older versions no channel is needed.
            if (Build.VERSION.SdkInt < BuildVersionCodes.O)  // Android O
                return;

            NotificationChannel channel = new NotificationChannel(CHANNEL_ID, "Notifications Brivilor", NotificationImportance.Default);
            channel.Description = "Retrouvez les informations de nos partenaires";

            var notificationManager = (NotificationManager)context.GetSystemService(Context.NotificationService);
            notificationManager.CreateNotificationChannel(channel);
            // The app badge's channel: its one notification carries the unread count.
            notificationManager.CreateNotificationChannel(new NotificationChannel(COUNT_CHANNEL_ID, "Notifications non lues", NotificationImportance.Low));
        }

        public static void SendTokenToServer(string token, Action<System.Exception> onComplete = null)
        {
            BrivilorDroidApp.Current.LogDebug($"Registering notification for user {BrivilorDroidApp.Current.User?.Id} with token {token} ");

            // The callback registers the token whether or not the unregister step failed. The
            // callback's error argument is not checked.
            UnregisterNotificationToken(token, error =>
            {
                try
                {
                    string uid = null;
                    if (BrivilorDroidApp.Current.User != null)
                    {
                        // A user tag has the form "userid:" followed by the id. With no signed-in
                        // user, uid stays null.
                        uid = string.Format("userid:{0}", BrivilorDroidApp.Current.User.Id);
                    }

                    // Runs on the background task started by UnregisterNotificationToken, not on
                    // the caller's thread.
                    Hub.Register(token, uid);

                    onComplete?.Invoke(null);
                }
                catch (System.Exception e)
                {
                    BrivilorDroidApp.Current.LogError(e);
                    onComplete?.Invoke(e);
                }
            });
        }

        public static void UnregisterNotificationToken(string deviceToken, Action<System.Exception> onComplete = null)
        {
            // The work runs synchronously inside the lambda, so it returns an already completed
            // task. onComplete is called from the background thread.
            TaskHelper.RunInBackground(() =>
            {
                try
                {
                    Hub.UnregisterAll(deviceToken);
                    onComplete?.Invoke(null);
                }
                catch (System.Exception e)
                {
                    BrivilorDroidApp.Current.LogError(e);
                    onComplete?.Invoke(e);
                }

                // Every path reaches this point, because exceptions are caught above and passed to
                // onComplete.
                return System.Threading.Tasks.Task.CompletedTask;
            }, null);
        }

        public static void ClearNotification(Context context, string id)
        {
            var notificationManager = (NotificationManager)context.GetSystemService(Context.NotificationService);
            // Uses id 1, the id used when notifications are posted, so the tag alone selects which
            // one is cancelled.
            notificationManager.Cancel(id, 1);
        }

        public static void UpdateAppBadge(Context context, int newNotifsCount)
        {
            try
            {
                // A zero count clears the badge by removing its notification.
                if (newNotifsCount == 0)
                {
                    // The badge notification is posted under the COUNT_CHANNEL_ID tag, so
                    // cancelling that tag clears it.
                    ClearNotification(context, COUNT_CHANNEL_ID);
                    return;
                }

                var notificationManager = (NotificationManager)context.GetSystemService(Context.NotificationService);
                // Re-posting with the same tag and id replaces the previous badge notification
                // instead of adding another.
                notificationManager.Notify(COUNT_CHANNEL_ID, 1, new NotificationCompat.Builder(context, COUNT_CHANNEL_ID)
                    .SetSmallIcon(Resource.Drawable.ic_notify_icon)
                    .SetNumber(newNotifsCount)
                    .Build());
            }
            catch (System.Exception e)
            {
                // Failures are logged and swallowed, so a badge update never throws to the caller.
                BrivilorDroidApp.Current.LogError(e);
            }
        }
    }
}
