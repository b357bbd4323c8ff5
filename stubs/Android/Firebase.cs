// Stand-in for push: Firebase.Iid (the instance token, Host.PushToken), Firebase.Messaging (the app's messaging service
// gets messages and new tokens from the host), WindowsAzure.Messaging (hub registrations recorded in Host.HubRegistrations)
// and the Android.App.Service base class.
using Android.Content;
using Task = Android.Gms.Tasks.Task;
using Android.Runtime;

namespace Android.App
{
    public abstract class Service : ContextWrapper
    {
        protected Service() { }
        protected Service(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
        public virtual void OnCreate() { }
        public virtual void OnDestroy() { }
    }
}

namespace Firebase.Iid
{

    internal sealed class InstanceIdResult : Java.Lang.Object
    {
        public InstanceIdResult(string token) { Token = token; }
        public string Token { get; }
    }

    public class FirebaseInstanceId : Java.Lang.Object
    {
        public static FirebaseInstanceId Instance { get; } = new();

        /// <summary>Completes with the host's token, or fails when the host has none.</summary>
        public Task GetInstanceId()
        {
            var task = new Task();
            System.Threading.Tasks.Task.Run(() =>
            {
                if (Host.PushToken is { } token) task.SetResult(new InstanceIdResult(token));
                else task.SetException(new Java.IO.IOException("SERVICE_NOT_AVAILABLE"));
            });
            return task;
        }
    }
}

namespace Java.IO
{
    public class IOException : Java.Lang.Exception
    {
        public IOException(string? message) : base(message) { }
    }
}

namespace Firebase.Messaging
{
    public class RemoteMessage : Java.Lang.Object
    {
        readonly Notification? _notification;

        public RemoteMessage(IDictionary<string, string> data, string? title = null, string? body = null)
        {
            Data = data;
            if (title != null || body != null) _notification = new Notification(title, body);
        }

        public IDictionary<string, string> Data { get; }
        public Notification? GetNotification() => _notification;

        public class Notification : Java.Lang.Object
        {
            internal Notification(string? title, string? body) { Title = title; Body = body; }
            public string? Title { get; }
            public string? Body { get; }
        }
    }

    /// <summary>Base of the app's messaging service; the host creates it once and hands it messages and tokens (Host.DeliverPush).</summary>
    public class FirebaseMessagingService : Android.App.Service
    {
        public FirebaseMessagingService() { }
        public virtual void OnMessageReceived(RemoteMessage message) { }
        public virtual void OnNewToken(string token) { }
    }
}

namespace WindowsAzure.Messaging
{
    public class Registration : Java.Lang.Object
    {
        /// <summary>
        /// RegistrationId is a random value made locally, whereas the real hub returns the
        /// identifier that the service assigns.
        /// </summary>
        internal Registration(string hub, string token, string[] tags) { Hub = hub; PNSHandle = token; Tags = tags; RegistrationId = Guid.NewGuid().ToString("N"); }
        public string Hub { get; }
        public string PNSHandle { get; }
        public string[] Tags { get; }
        public string RegistrationId { get; }
        public override string ToString() => $"{Hub}: {PNSHandle} [{string.Join(",", Tags)}]";
    }

    /// <summary>Registrations are kept in Host.HubRegistrations (one per device token, as the hub keeps them).</summary>
    public class NotificationHub : Java.Lang.Object
    {
        readonly string _hubName;
        public NotificationHub(string notificationHubPath, string connectionString, Context context)
        {
            _hubName = notificationHubPath;
            ConnectionString = connectionString;
        }
        public string ConnectionString { get; }

        public Registration Register(string pnsHandle, params string[] tags)
        {
            if (string.IsNullOrEmpty(pnsHandle)) throw new Java.Lang.IllegalArgumentException("pnsHandle");
            var r = new Registration(_hubName, pnsHandle, tags ?? Array.Empty<string>());
            // Registration only updates an in-memory list and makes no network call, unlike the
            // real NotificationHub, which contacts the service and must be called off the main
            // thread.
            lock (Host.HubRegistrations)
            {
                Host.HubRegistrations.RemoveAll(x => x.PNSHandle == pnsHandle && x.Hub == _hubName);
                Host.HubRegistrations.Add(r);
            }
            return r;
        }

        public void UnregisterAll(string pnsHandle)
        {
            lock (Host.HubRegistrations) Host.HubRegistrations.RemoveAll(x => x.PNSHandle == pnsHandle && x.Hub == _hubName);
        }
    }
}
