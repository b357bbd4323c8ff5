// Stand-in for Android.OS: the UI thread (Looper and its message queue), Handler/Message, Bundle, Build,
// Environment, StrictMode, IBinder, IParcelable.
using System.Diagnostics;
using Android.Runtime;

namespace Android.OS
{
    /// <summary>
    /// One message loop on its own thread. Work is run in due-time order; a SynchronizationContext
    /// installed on the thread brings `await` continuations back to it.
    /// </summary>
    public sealed class Looper : Java.Lang.Object
    {
        static Looper? _main;
        readonly object _gate = new();
        readonly List<(long due, long seq, Action action)> _queue = new();
        long _seq;
        Thread? _thread;
        bool _running;

        public static Looper MainLooper => _main ??= new Looper();
        public static Looper? MyLooper() => _main != null && _main.IsCurrentThread ? _main : null;

        public bool IsCurrentThread => _thread == Thread.CurrentThread;
        public Thread? Thread => _thread;

        static long Now => Stopwatch.GetTimestamp() * 1000 / Stopwatch.Frequency;

        /// <summary>Starts the loop thread once.</summary>
        internal void Start()
        {
            lock (_gate)
            {
                if (_thread != null) return;
                _thread = new Thread(Loop) { IsBackground = true, Name = "main" };
            }
            _thread.Start();
        }

        internal void Post(Action action, long delayMillis = 0)
        {
            lock (_gate)
            {
                _queue.Add((Now + Math.Max(0, delayMillis), _seq++, action));
                Monitor.PulseAll(_gate);
            }
        }

        internal void Remove(Action action)
        {
            lock (_gate) _queue.RemoveAll(x => x.action == action);
        }

        /// <summary>True when nothing is running and nothing is due within the given window.</summary>
        internal bool IsIdle(long withinMillis)
        {
            lock (_gate) return !_running && !_queue.Any(x => x.due <= Now + withinMillis);
        }

        void Loop()
        {
            SynchronizationContext.SetSynchronizationContext(new UiSynchronizationContext(this));
            while (true)
            {
                Action next;
                lock (_gate)
                {
                    while (true)
                    {
                        var now = Now;
                        if (_queue.Count > 0)
                        {
                            var first = _queue.OrderBy(x => x.due).ThenBy(x => x.seq).First();
                            if (first.due <= now) { _queue.Remove(first); next = first.action; _running = true; break; }
                            Monitor.Wait(_gate, (int)Math.Min(int.MaxValue, first.due - now));
                        }
                        else Monitor.Wait(_gate);
                    }
                }
                // An exception thrown by a message is recorded through Host.ReportUnhandled and
                // the loop goes on, whereas on Android it would crash the app.
                try { next(); }
                catch (System.Exception ex) { Host.ReportUnhandled(ex); }
                finally { lock (_gate) _running = false; }
            }
        }

        sealed class UiSynchronizationContext : SynchronizationContext
        {
            readonly Looper _looper;
            public UiSynchronizationContext(Looper looper) { _looper = looper; }
            public override void Post(SendOrPostCallback d, object? state) => _looper.Post(() => d(state));
            public override void Send(SendOrPostCallback d, object? state)
            {
                if (_looper.IsCurrentThread) { d(state); return; }
                using var done = new ManualResetEventSlim();
                System.Exception? error = null;
                _looper.Post(() => { try { d(state); } catch (System.Exception e) { error = e; } finally { done.Set(); } });
                done.Wait();
                if (error != null) throw error;
            }
            public override SynchronizationContext CreateCopy() => this;
        }
    }

    public class Message : Java.Lang.Object
    {
        public int What { get; set; }
    }

    /// <summary>Posts work and messages to the UI looper.</summary>
    public class Handler : Java.Lang.Object
    {
        readonly Looper _looper;
        readonly Action<Message>? _handle;

        /// <summary>
        /// Binds to the main looper whatever thread calls it; Android's parameterless Handler uses
        /// the calling thread's looper and throws on a thread without one.
        /// </summary>
        public Handler() : this(Looper.MainLooper, null) { }
        public Handler(Action<Message> handleMessage) : this(Looper.MainLooper, handleMessage) { }
        public Handler(Looper looper, Action<Message>? handleMessage) { _looper = looper; _handle = handleMessage; }

        public virtual void HandleMessage(Message msg) => _handle?.Invoke(msg);

        public bool Post(Action action) { _looper.Post(action); return true; }
        public bool PostDelayed(Action action, long delayMillis) { _looper.Post(action, delayMillis); return true; }
        public bool SendMessage(Message msg) { _looper.Post(() => HandleMessage(msg)); return true; }
        public bool SendEmptyMessage(int what) => SendMessage(new Message { What = what });
    }

    public class Bundle : Java.Lang.Object
    {
        internal readonly Dictionary<string, object?> Values = new();
        public Bundle() { }
        public bool ContainsKey(string key) => Values.ContainsKey(key);
        public object? Get(string key) => Values.TryGetValue(key, out var v) ? v : null;
        public string? GetString(string key) => Get(key)?.ToString();
        /// <summary>
        /// Any stored value is converted, so a stored string "5" gives 5 and "abc" throws;
        /// Android's Bundle gives the default when the stored value has another type.
        /// </summary>
        public int GetInt(string key, int defaultValue = 0) => Get(key) is { } v ? Convert.ToInt32(v) : defaultValue;
        public long GetLong(string key, long defaultValue = 0) => Get(key) is { } v ? Convert.ToInt64(v) : defaultValue;
        public bool GetBoolean(string key, bool defaultValue = false) => Get(key) is { } v ? Convert.ToBoolean(v) : defaultValue;
        public double GetDouble(string key, double defaultValue = 0) => Get(key) is { } v ? Convert.ToDouble(v) : defaultValue;
        public void PutInt(string key, int value) => Values[key] = value;
        public void PutString(string key, string? value) => Values[key] = value;
    }

    public interface IParcelable { }
    public interface IBinder { }
    internal sealed class WindowToken : Java.Lang.Object, IBinder { }

    public enum BuildVersionCodes
    {
        Lollipop = 21, M = 23, N = 24, NMr1 = 25, O = 26, OMr1 = 27, P = 28, Q = 29, R = 30, S = 31, SV2 = 32, Tiramisu = 33, UpsideDownCake = 34
    }

    public static class Build
    {

        public static class VERSION
        {
            /// <summary>
            /// Always API level 33 in this stub, unlike a device, which reports its own level.
            /// </summary>
            public static BuildVersionCodes SdkInt => BuildVersionCodes.Tiramisu;
        }
    }

    public static class Environment
    {
        public static string DirectoryDocuments => "Documents";
    }

    public sealed class StrictMode
    {
        public static VmPolicy? CurrentVmPolicy { get; private set; }
        /// <summary>
        /// The policy is only stored, and nothing is detected or reported, unlike Android's
        /// StrictMode.
        /// </summary>
        public static void SetVmPolicy(VmPolicy policy) => CurrentVmPolicy = policy;

        public sealed class VmPolicy : Java.Lang.Object
        {
            public sealed class Builder : Java.Lang.Object
            {
                public VmPolicy Build() => new VmPolicy();
            }
        }
    }
}
