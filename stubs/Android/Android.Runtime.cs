// Stand-in for Android.Runtime (JniHandleOwnership) and the stand-in's DRIVER API, Android.Runtime.Host: what the device
// program (stubs/Device) and tests use to start the app headless, look at the screen and act on it as a user would.
using System.Reflection;
using System.Text;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;

namespace Android.Runtime
{
    public enum JniHandleOwnership { DoNotTransfer = 0, TransferLocalRef = 1, TransferGlobalRef = 2 }

    /// <summary>One view of the screen, as the driver reports it.</summary>
    public sealed record ViewInfo(View View, int Depth, string? IdName, string Type, string? Text, ViewStates Visibility, bool? Checked, bool Enabled);

    /// <summary>
    /// Driver API of the headless Android stand-in (not an Android API). Start the UI thread, create the Application and the
    /// launcher activity, then read the screen and act on it. Every call that touches views runs on the UI thread and waits.
    /// </summary>
    public static class Host
    {
        // ---- recorded output ----
        /// <summary>Texts of the toasts shown, in order.</summary>
        public static List<string> Toasts { get; } = new();
        /// <summary>Intents for other apps (browser, e-mail, maps, chooser targets), in order.</summary>
        public static List<Intent> ExternalIntents { get; } = new();
        /// <summary>Notifications posted through NotificationManager, in order.</summary>
        public static List<Notification> Notifications { get; } = new();
        /// <summary>Dialogs currently showing (AlertDialog, DatePickerDialog, TimePickerDialog...).</summary>
        public static List<Dialog> OpenDialogs { get; } = new();
        /// <summary>Popup windows currently showing.</summary>
        public static List<PopupWindow> Popups { get; } = new();
        /// <summary>URLs of the pictures requested through Picasso.</summary>
        public static List<string> ImageRequests { get; } = new();
        /// <summary>Push registrations held by the notification hub.</summary>
        public static List<WindowsAzure.Messaging.Registration> HubRegistrations { get; } = new();
        /// <summary>Runtime permission requests made (comma-joined permission names).</summary>
        public static List<string> PermissionRequests { get; } = new();
        /// <summary>Exceptions that escaped a UI-thread message (the app would have crashed).</summary>
        public static List<System.Exception> Errors { get; } = new();
        public static event Action<System.Exception>? UnhandledException;
        public static event Action<string>? Warning;

        // ---- settings ----
        /// <summary>Folder for the app's files (external files dir): MAUI's app data folder ($APP_DATA_DIR, else a temp folder).</summary>
        public static string DataDirectory { get; set; } =
            Microsoft.Maui.Storage.FileSystem.Current.AppDataDirectory;
        /// <summary>Token handed out by FirebaseInstanceId; null makes token requests fail.</summary>
        public static string? PushToken { get; set; } = "headless-" + Guid.NewGuid().ToString("N");
        public static bool PlayServicesAvailable { get; set; } = true;
        /// <summary>Permissions the "user" refuses; every other one is granted.</summary>
        public static HashSet<string> DeniedPermissions { get; } = new();
        /// <summary>The app's designer class (_Microsoft.Android.Resource.Designer.ResourceConstant), when not found among the loaded assemblies.</summary>
        public static Type? ResourceDesigner { get => ResourceTable.DesignerType; set => ResourceTable.DesignerType = value; }

        internal static bool IsGranted(string permission) => !DeniedPermissions.Contains(permission);
        internal static void RecordExternalIntent(Intent intent) { lock (ExternalIntents) ExternalIntents.Add(intent); }
        internal static void Warn(string message) => Warning?.Invoke(message);
        internal static void ReportUnhandled(System.Exception e)
        {
            lock (Errors) Errors.Add(e);
            if (UnhandledException != null) UnhandledException(e);
            else Console.Error.WriteLine("Unhandled exception on the UI thread: " + e);
        }

        // ---- start ----
        /// <summary>Starts the UI thread (a Looper with its message queue and SynchronizationContext); MAUI's MainThread dispatches to it.</summary>
        public static void Start()
        {
            Microsoft.Maui.ApplicationModel.MainThread.SetDispatcher(new LooperDispatcher());
            Looper.MainLooper.Start();
        }

        sealed class LooperDispatcher : Microsoft.Maui.Dispatching.IDispatcher
        {
            public bool IsDispatchRequired => !Looper.MainLooper.IsCurrentThread;
            public bool Dispatch(Action action) { Looper.MainLooper.Post(action); return true; }
        }

        public static bool IsUiThread => Looper.MainLooper.IsCurrentThread;

        /// <summary>Runs the function on the UI thread and waits for it (inline when already there).</summary>
        public static T Run<T>(Func<T> func)
        {
            if (IsUiThread) return func();
            T result = default!;
            System.Exception? error = null;
            using var done = new ManualResetEventSlim();
            Looper.MainLooper.Post(() => { try { result = func(); } catch (System.Exception e) { error = e; } finally { done.Set(); } });
            if (!done.Wait(TimeSpan.FromMinutes(1))) throw new TimeoutException("The UI thread has been busy for a minute (blocked?).");
            if (error != null) throw new InvalidOperationException(error.Message, error);
            return result;
        }
        public static void Run(Action action) => Run<object?>(() => { action(); return null; });

        /// <summary>Creates the app's Application subclass (as the manifest names it: the [Application] class) and runs OnCreate on the UI thread.</summary>
        public static Application CreateApplication(Type applicationType)
        {
            Start();
            return Run(() =>
            {
                var ctor = applicationType.GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, new[] { typeof(IntPtr), typeof(JniHandleOwnership) });
                var app = (Application)(ctor != null ? ctor.Invoke(new object[] { IntPtr.Zero, JniHandleOwnership.DoNotTransfer }) : Activator.CreateInstance(applicationType, true)!);
                Application.Current = app;
                app.OnCreate();
                return app;
            });
        }

        /// <summary>The [Application] class of an assembly.</summary>
        public static Type? FindApplicationType(Assembly assembly) =>
            assembly.GetTypes().FirstOrDefault(t => typeof(Application).IsAssignableFrom(t) && t.GetCustomAttribute<ApplicationAttribute>() != null);

        /// <summary>The activity marked MainLauncher in an assembly.</summary>
        public static Type? FindLauncherActivity(Assembly assembly) =>
            assembly.GetTypes().FirstOrDefault(t => typeof(Activity).IsAssignableFrom(t) && t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);

        /// <summary>Starts an activity as the launcher does (action MAIN, category LAUNCHER).</summary>
        public static void Launch(Type activityType)
        {
            var intent = new Intent(Application.Context, activityType).SetAction(Intent.ActionMain).AddCategory("android.intent.category.LAUNCHER").AddFlags(ActivityFlags.NewTask);
            Looper.MainLooper.Post(() => ActivityManager.Launch(intent, null, null));
        }

        /// <summary>
        /// Delivers an intent as another app would (a deep link, a notification tap): to the activity it names, else to the
        /// activity whose [IntentFilter] takes its action and data. Returns false when no activity takes it.
        /// </summary>
        public static bool DeliverIntent(Intent intent)
        {
            if (intent.ComponentType == null)
            {
                var assemblies = AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic);
                intent.ComponentType = assemblies.SelectMany(SafeTypes)
                    .FirstOrDefault(t => typeof(Activity).IsAssignableFrom(t) && t.GetCustomAttributes<IntentFilterAttribute>().Any(f => f.Matches(intent)));
                if (intent.ComponentType == null) return false;
            }
            Looper.MainLooper.Post(() => ActivityManager.Launch(intent, null, null));
            return true;
        }

        /// <summary>Opens a URI with ACTION_VIEW (app links, custom schemes).</summary>
        public static bool OpenUri(string uri) =>
            DeliverIntent(new Intent(Intent.ActionView, Android.Net.Uri.Parse(uri)).AddCategory(Intent.CategoryBrowsable).AddFlags(ActivityFlags.NewTask));

        /// <summary>Taps the most recent notification (or the one at index): sends its PendingIntent.</summary>
        public static bool TapNotification(int index = -1)
        {
            Notification? n;
            lock (Notifications) n = index < 0 ? Notifications.LastOrDefault() : Notifications.ElementAtOrDefault(index);
            if (n?.ContentIntent == null) return false;
            var intent = n.ContentIntent.Intent;
            Looper.MainLooper.Post(() => ActivityManager.Launch(intent, null, null));
            return true;
        }

        static Firebase.Messaging.FirebaseMessagingService? _messaging;
        static IEnumerable<Type> SafeTypes(Assembly a) { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null)!; } }

        /// <summary>The app's FirebaseMessagingService subclass, created (OnCreate) on first use.</summary>
        static Firebase.Messaging.FirebaseMessagingService MessagingService()
        {
            if (_messaging != null) return _messaging;
            var type = AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).SelectMany(SafeTypes)
                .FirstOrDefault(t => typeof(Firebase.Messaging.FirebaseMessagingService).IsAssignableFrom(t) && t != typeof(Firebase.Messaging.FirebaseMessagingService) && !t.IsAbstract)
                ?? throw new InvalidOperationException("No FirebaseMessagingService subclass is loaded");
            _messaging = (Firebase.Messaging.FirebaseMessagingService)Activator.CreateInstance(type)!;
            _messaging.OnCreate();
            return _messaging;
        }

        /// <summary>A push message arriving: the app's service gets it on a worker thread, as from Firebase.</summary>
        public static void DeliverPush(Firebase.Messaging.RemoteMessage message) => System.Threading.Tasks.Task.Run(() => MessagingService().OnMessageReceived(message)).Wait();
        public static void DeliverPush(IDictionary<string, string> data, string? title, string? body) => DeliverPush(new Firebase.Messaging.RemoteMessage(data, title, body));
        /// <summary>Firebase rotating the token: the app's service gets OnNewToken.</summary>
        public static void DeliverNewToken(string token) { PushToken = token; System.Threading.Tasks.Task.Run(() => MessagingService().OnNewToken(token)).Wait(); }

        // ---- waiting ----
        /// <summary>
        /// Waits until the app has had nothing to do for the quiet period: no UI message running or due within the
        /// lookahead, and no burst of thread-pool work (background tasks, network completions: two or more work items
        /// within 200 ms; a lone periodic timer tick does not count). A background task that only sleeps (Task.Delay)
        /// is not seen: pass a longer quiet period to outwait it. False on timeout.
        /// </summary>
        public static bool WaitIdle(TimeSpan timeout, int quietMillis = 300, int lookaheadMillis = 1500)
        {
            var end = DateTime.UtcNow + timeout;
            var quietSince = DateTime.UtcNow;
            var recent = new Queue<long>();
            long completed = ThreadPool.CompletedWorkItemCount, inWindow = 0;
            while (DateTime.UtcNow < end)
            {
                long nowCompleted = ThreadPool.CompletedWorkItemCount;
                recent.Enqueue(nowCompleted - completed);
                inWindow += nowCompleted - completed;
                if (recent.Count > 10) inWindow -= recent.Dequeue();
                completed = nowCompleted;
                bool poolBusy = ThreadPool.PendingWorkItemCount > 0 || inWindow >= 2;
                if (poolBusy || !Looper.MainLooper.IsIdle(lookaheadMillis)) quietSince = DateTime.UtcNow;
                else if ((DateTime.UtcNow - quietSince).TotalMilliseconds >= quietMillis) return true;
                Thread.Sleep(20);
            }
            return false;
        }

        // ---- reading the screen ----
        public static Activity? TopActivity => Run(() => ActivityManager.Top);
        public static IReadOnlyList<Activity> Activities => Run(() => ActivityManager.Stack.Where(a => !a.IsFinishing).ToList());

        /// <summary>The added fragments of an activity (and their children) whose views are on screen, outermost first.</summary>
        public static IReadOnlyList<AndroidX.Fragment.App.Fragment> VisibleFragments(Activity? activity = null) => Run(() =>
        {
            var list = new List<AndroidX.Fragment.App.Fragment>();
            void Walk(FragmentManager fm) { foreach (var f in fm.Added) if (f.IsVisible && f.View!.IsShown) { list.Add(f); if (f.Child != null) Walk(f.Child); } }
            if ((activity ?? ActivityManager.Top) is FragmentActivity fa) Walk(fa.SupportFragmentManager);
            return list;
        });

        /// <summary>Id name of a view ("lblTitle"), or null.</summary>
        public static string? IdName(View v) => v.Id > 0 && ResourceTable.TryNameOf(v.Id, out var n) ? n.name : null;

        /// <summary>The shown views of a tree (or of the top window, its popups first), depth-first.</summary>
        public static IReadOnlyList<ViewInfo> Views(View? root = null, bool includeHidden = false) => Run(() =>
        {
            var list = new List<ViewInfo>();
            void Walk(View v, int depth)
            {
                if (!includeHidden && v.Visibility != ViewStates.Visible) return;
                list.Add(new ViewInfo(v, depth, IdName(v), v.GetType().Name,
                    v is TextView t ? t.Text : null, v.Visibility, v is CompoundButton c ? c.Checked : null, v.Enabled));
                if (v is not ViewGroup g) return;
                // Lists show the rows of their visible window only.
                int first = 0, last = g.ChildCount - 1;
                if (v is AdapterView av) { first = av.FirstVisiblePosition; last = av.LastVisiblePosition; }
                if (v is AndroidX.RecyclerView.Widget.RecyclerView rv) { first = rv.FirstVisible; last = rv.LastVisible; }
                for (int i = Math.Max(0, first); i <= last && i < g.ChildCount; i++) Walk(g.GetChildAt(i)!, depth + 1);
            }
            if (root != null) Walk(root, 0);
            else
            {
                foreach (var p in Popups.ToList()) if (p.ContentView != null) Walk(p.ContentView, 0);
                if (ActivityManager.Top is { } a) Walk(a.Window.DecorView, 0);
            }
            return list;
        });

        /// <summary>The first shown view with this id name: in an open popup, else in the top activity.</summary>
        public static View? FindView(string idName) => Views().FirstOrDefault(v => v.IdName == idName)?.View;

        /// <summary>The screen as text: activity, fragments, dialogs and each shown view with id, type, text and state.</summary>
        public static string DescribeScreen() => Run(() =>
        {
            var sb = new StringBuilder();
            void Describe(View root)
            {
                foreach (var v in Views(root))
                {
                    // A field's validation message shows under it (TextInputLayout) or beside it (TextView).
                    var error = v.View is Google.Android.Material.TextField.TextInputLayout til ? til.Error : (v.View as TextView)?.Error;
                    if (v.IdName == null && v.Text == null && string.IsNullOrEmpty(error)) continue;
                    sb.Append(new string(' ', Math.Min(v.Depth, 20))).Append(v.IdName ?? "-").Append(' ').Append(v.Type);
                    if (v.Text != null) sb.Append(" \"").Append(v.Text.Replace("\n", "\\n")).Append('"');
                    if (v.Checked is bool c) sb.Append(c ? " [x]" : " [ ]");
                    if (!v.Enabled) sb.Append(" (disabled)");
                    if (!string.IsNullOrEmpty(error)) sb.Append(" error \"").Append(error).Append('"');
                    if (v.View is AdapterView av) sb.Append($" ({av.Count} rows)");
                    if (v.View is AndroidX.RecyclerView.Widget.RecyclerView rv) sb.Append($" ({rv.GetAdapter()?.ItemCount ?? 0} rows)");
                    sb.AppendLine();
                }
            }
            var top = ActivityManager.Top;
            sb.AppendLine($"activity: {top?.GetType().Name ?? "(none)"}");
            if (top != null)
            {
                var frags = VisibleFragments(top);
                if (frags.Count > 0) sb.AppendLine("fragments: " + string.Join(", ", frags.Select(f => f.GetType().Name)));
                Describe(top.Window.DecorView);
            }
            foreach (var p in Popups.ToList())
                if (p.ContentView != null) { sb.AppendLine("popup:"); Describe(p.ContentView); }
            foreach (var d in OpenDialogs.ToList())
                sb.AppendLine($"dialog: {d.TitleText} {d.MessageText} [{string.Join(" | ", d.Choices)}]");
            return sb.ToString();
        });

        // ---- acting ----
        /// <summary>A tap on a view: its click listeners (a compound button toggles).</summary>
        public static bool Click(View view) => Run(() => { Touchable(view); return view.PerformClick(); });

        /// <summary>A shown dialog takes every touch, as on a device: the screen under it cannot be touched.</summary>
        static void Touchable(View view)
        {
            if (OpenDialogs.Count > 0) throw new InvalidOperationException("A dialog is open: answer it or press back first.");
            if (!view.IsShown) throw new InvalidOperationException($"{view} is not shown.");
        }

        /// <summary>Typing into a field: it takes the focus (the previous one loses it), then its text is replaced.</summary>
        public static void TypeText(View view, string text) => Run(() =>
        {
            if (view is not TextView tv) throw new InvalidOperationException($"{view} is not a text field");
            Touchable(view);
            view.RequestFocus();
            tv.Text = text;
            if (tv is EditText e) e.SetSelection(text.Length);
        });

        /// <summary>Takes the focus away from the focused field (a tap elsewhere).</summary>
        public static void ClearFocus() => Run(() => ActivityManager.Top?.CurrentFocus?.ClearFocus());

        /// <summary>A tap on row N of a list: ItemClick of a ListView/Spinner, or a click on the row's view in a RecyclerView.</summary>
        public static bool ClickItem(View list, int position) => Run(() =>
        {
            Touchable(list);
            switch (list)
            {
                case Spinner s: s.SetSelection(position); return true;
                case AbsListView lv:
                    lv.ScrollToRow(position);
                    return lv.PerformItemClick(lv.GetRow(position), position, lv.RawAdapter!.GetItemId(position));
                case AndroidX.RecyclerView.Widget.RecyclerView rv:
                    rv.EnsureLayout();
                    rv.ScrollWindowTo(position, fling: false);
                    return rv.FindViewHolderForAdapterPosition(position)?.ItemView.PerformClick() ?? false;
                default: throw new InvalidOperationException($"{list} is not a list");
            }
        });

        /// <summary>Scrolls a list to its end (as a fling), which is what triggers paging.</summary>
        public static void ScrollToEnd(View list) => Run(() =>
        {
            switch (list)
            {
                case AbsListView lv: lv.ScrollToRow(lv.Count - 1); break;
                case AndroidX.RecyclerView.Widget.RecyclerView rv: rv.EnsureLayout(); rv.ScrollWindowTo(rv.GetAdapter()?.ItemCount - 1 ?? 0, fling: true); break;
                case ScrollView sv: sv.ScrollTo(0, sv.Height); break;
                default: list.ScrollTo(0, list.Height); break;
            }
        });

        /// <summary>Drags a seek bar to a value.</summary>
        public static void SetProgress(SeekBar bar, int value) => Run(() => bar.UserSetProgress(value));

        /// <summary>Swipes a pager to a page.</summary>
        public static void SwipeTo(AndroidX.ViewPager.Widget.ViewPager pager, int page) => Run(() => pager.SetCurrentItem(page, true));

        /// <summary>A tap on a map marker (by index in the map's markers).</summary>
        public static bool ClickMarker(Android.Gms.Maps.MapView map, int index) => Run(() => map.Map.ClickMarker(map.Map.Markers[index]));

        /// <summary>Answers the top dialog: a button label or "positive"/"negative"/"neutral", a list item label or index, a date (yyyy-MM-dd), a time (HH:mm), or "cancel".</summary>
        public static bool AnswerDialog(string choice) => Run(() => OpenDialogs.LastOrDefault()?.Answer(choice) ?? false);

        /// <summary>The back key: an open popup or dialog closes, else the top activity gets OnKeyDown(Back) and OnBackPressed.</summary>
        public static void PressBack() => Run(() =>
        {
            if (Popups.LastOrDefault() is { } p) { p.Dismiss(); return; }
            if (OpenDialogs.LastOrDefault() is { Cancelable: true } d) { d.Dismiss(); return; }
            var top = ActivityManager.Top;
            if (top == null) return;
            if (top.OnKeyDown(Keycode.Back, new KeyEvent(KeyEventActions.Down, Keycode.Back))) return;
            top.OnBackPressed();
        });
    }
}
