// Stand-in for Android.App: Activity (lifecycle driven by a headless activity manager with a back stack),
// Application, the manifest attributes, dialogs (recorded and answerable), notifications and PendingIntent.
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    public enum Result { Canceled = 0, Ok = -1, FirstUser = 1 }

    public enum LaunchMode { Multiple = 0, SingleTop = 1, SingleTask = 2, SingleInstance = 3 }

    public class Application : ContextWrapper
    {
        public static Application? Current { get; internal set; }
        /// <summary>The application context (Xamarin's Application.Context).</summary>
        public static Context Context => Current ?? (Context)new ContextWrapper();

        public Application() { Current ??= this; }
        public Application(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { Current ??= this; }

        public virtual void OnCreate() { }
    }

    internal enum ActivityState { New, Created, Started, Resumed, Paused, Stopped, Destroyed }

    public class Activity : ContextThemeWrapper
    {
        internal ActivityState State;
        internal Activity? ResultTo;
        internal int? RequestCode;
        internal Result ResultCode = Result.Canceled;
        internal Intent? ResultData;
        Window? _window;
        LayoutInflater? _inflater;

        public Activity() { }
        public Activity(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        public Intent Intent { get; set; } = new Intent();
        public Window Window => _window ??= new Window(this);
        public LayoutInflater LayoutInflater => _inflater ??= new LayoutInflater(this);
        public Application? Application => Application.Current;
        public bool IsFinishing { get; internal set; }
        public bool IsDestroyed => State == ActivityState.Destroyed;
        /// <summary>
        /// The value is only stored: setting it rotates nothing and fires no configuration change,
        /// unlike Android.
        /// </summary>
        public ScreenOrientation RequestedOrientation { get; set; }
        public int ThemeResId { get; private set; }
        public View? CurrentFocus => Window.DecorView.FindFocus();
        public bool HasWindowFocus { get; internal set; }

        /// <summary>
        /// Only the id is kept and no styles are applied to the context, unlike Android, where the
        /// theme styles the views created afterwards.
        /// </summary>
        public override void SetTheme(int resid) { ThemeResId = resid; }
        public void SetContentView(int layoutResID) => Window.SetContentView(LayoutInflater.Inflate(layoutResID, null, false));
        public void SetContentView(View view) => Window.SetContentView(view);
        public View? FindViewById(int id) => Window.DecorView.FindViewById(id);
        public T? FindViewById<T>(int id) where T : View => Window.DecorView.FindViewById<T>(id);

        /// <summary>Inline when already on the UI thread, as Android does; posted otherwise.</summary>
        public void RunOnUiThread(Action action)
        {
            if (Looper.MainLooper.IsCurrentThread) action();
            else Looper.MainLooper.Post(action);
        }

        public override void StartActivity(Intent intent) => ActivityManager.Start(this, intent, null);
        public void StartActivityForResult(Intent intent, int requestCode) => ActivityManager.Start(this, intent, requestCode);
        public void SetResult(Result resultCode) { ResultCode = resultCode; }
        public void SetResult(Result resultCode, Intent? data) { ResultCode = resultCode; ResultData = data; }
        public virtual void Finish() => ActivityManager.Finish(this);

        /// <summary>
        /// The manager sets State again after each callback. An override that skips the base call
        /// therefore goes unnoticed here, whereas Android throws SuperNotCalledException.
        /// </summary>
        protected internal virtual void OnCreate(Bundle? savedInstanceState) { State = ActivityState.Created; }
        protected internal virtual void OnStart() { State = ActivityState.Started; }
        protected internal virtual void OnRestart() { }
        protected internal virtual void OnPostCreate(Bundle? savedInstanceState) { }
        protected internal virtual void OnResume() { State = ActivityState.Resumed; }
        protected internal virtual void OnPostResume() { }
        protected internal virtual void OnPause() { State = ActivityState.Paused; }
        protected internal virtual void OnStop() { State = ActivityState.Stopped; }
        protected internal virtual void OnDestroy() { State = ActivityState.Destroyed; }
        protected internal virtual void OnNewIntent(Intent? intent) { }
        protected internal virtual void OnSaveInstanceState(Bundle outState) { }
        protected internal virtual void OnRestoreInstanceState(Bundle savedInstanceState) { }
        protected internal virtual void OnActivityResult(int requestCode, Result resultCode, Intent? data) { }
        public virtual void OnBackPressed() => Finish();
        public virtual void OnWindowFocusChanged(bool hasFocus) { }
        public virtual void OnEnterAnimationComplete() { }
        public virtual void OnLowMemory() { }
        public virtual bool OnKeyDown(Keycode keyCode, KeyEvent? e) => false;
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults) { }

        /// <summary>Hook for fragment hosts: called after each lifecycle step of the activity.</summary>
        internal virtual void DispatchLifecycle(ActivityState state) { }
    }

    /// <summary>The headless activity manager: starts activities from intents, runs their lifecycle on the UI thread and keeps the back stack.</summary>
    internal static class ActivityManager
    {
        internal static readonly List<Activity> Stack = new();
        public static Activity? Top => Stack.LastOrDefault(a => !a.IsFinishing);

        public static void Start(Context from, Intent intent, int? requestCode)
        {
            var caller = from as Activity;
            // An intent without a component type starts nothing here: it is handed to Host, with a
            // chooser replaced by its target. Android instead resolves it against installed apps,
            // shows the chooser, and throws ActivityNotFoundException when nothing matches.
            if (intent.ComponentType == null)
            {
                Host.RecordExternalIntent(intent.Action == Intent.ActionChooser && intent.Extras?.Get(Intent.ExtraIntent) is Intent target ? target : intent);
                return;
            }
            Looper.MainLooper.Post(() => Launch(intent, caller, requestCode));
        }

        static Activity? Existing(Type type) => Stack.LastOrDefault(a => a.GetType() == type && !a.IsFinishing);

        internal static void Launch(Intent intent, Activity? caller, int? requestCode)
        {
            var type = intent.ComponentType!;
            var attr = (ActivityAttribute?)Attribute.GetCustomAttribute(type, typeof(ActivityAttribute));
            bool singleTop = intent.Flags.HasFlag(ActivityFlags.SingleTop) || attr?.LaunchMode is LaunchMode.SingleTop or LaunchMode.SingleTask or LaunchMode.SingleInstance;
            var existing = Existing(type);

            if (existing != null && (intent.Flags.HasFlag(ActivityFlags.ClearTop) || attr?.LaunchMode is LaunchMode.SingleTask or LaunchMode.SingleInstance))
            {
                foreach (var above in Stack.Skip(Stack.IndexOf(existing) + 1).Where(a => !a.IsFinishing).ToList()) Destroy(above);
                if (!singleTop) { Destroy(existing); existing = null; }
            }

            var top = Top;
            if (existing != null && existing == top && singleTop)
            {
                Pause(top);
                top.OnNewIntent(intent);
                Resume(top, restart: top.State == ActivityState.Stopped);
                return;
            }

            var activity = (Activity)Activator.CreateInstance(type)!;
            activity.Intent = intent;
            activity.ResultTo = caller;
            activity.RequestCode = requestCode;
            if (top != null) Pause(top);
            Stack.Add(activity);

            // OnCreate and OnPostCreate always get null here. Android passes the saved Bundle when
            // it recreates an activity.
            activity.OnCreate(null);
            activity.State = ActivityState.Created;
            activity.DispatchLifecycle(ActivityState.Created);
            if (!activity.IsFinishing)
            {
                activity.OnStart();
                activity.State = ActivityState.Started;
                activity.DispatchLifecycle(ActivityState.Started);
                activity.OnPostCreate(null);
                Resume(activity, restart: false);
            }

            if (top != null && top != activity && !top.IsFinishing)
            {
                Stop(top);
                var topAttr = (ActivityAttribute?)Attribute.GetCustomAttribute(top.GetType(), typeof(ActivityAttribute));
                if (topAttr?.NoHistory == true || top.Intent.Flags.HasFlag(ActivityFlags.NoHistory)) top.Finish();
            }
        }

        static void Pause(Activity a)
        {
            if (a.State != ActivityState.Resumed) return;
            if (a.HasWindowFocus) { a.HasWindowFocus = false; a.OnWindowFocusChanged(false); }
            a.OnPause();
            a.State = ActivityState.Paused;
            a.DispatchLifecycle(ActivityState.Paused);
        }

        static void Stop(Activity a)
        {
            if (a.State is ActivityState.New or ActivityState.Created or ActivityState.Stopped or ActivityState.Destroyed) return;
            Pause(a);
            a.OnStop();
            a.State = ActivityState.Stopped;
            a.DispatchLifecycle(ActivityState.Stopped);
        }

        static void Resume(Activity a, bool restart)
        {
            if (restart)
            {
                a.OnRestart();
                a.OnStart();
                a.State = ActivityState.Started;
                a.DispatchLifecycle(ActivityState.Started);
            }
            a.OnResume();
            a.State = ActivityState.Resumed;
            a.DispatchLifecycle(ActivityState.Resumed);
            a.OnPostResume();
            a.Window.Attach();
            // Focus comes once the window is drawn: a later message, as on a device.
            Looper.MainLooper.Post(() =>
            {
                if (a.State != ActivityState.Resumed || a.HasWindowFocus || a != Top) return;
                a.HasWindowFocus = true;
                a.OnWindowFocusChanged(true);
                a.OnEnterAnimationComplete();
            });
        }

        static void Destroy(Activity a)
        {
            a.IsFinishing = true;
            Stop(a);
            a.OnDestroy();
            a.State = ActivityState.Destroyed;
            a.DispatchLifecycle(ActivityState.Destroyed);
            a.Window.Detach();
            Stack.Remove(a);
        }

        public static void Finish(Activity a)
        {
            if (a.IsFinishing) return;
            a.IsFinishing = true;
            Looper.MainLooper.Post(() =>
            {
                if (a.State == ActivityState.Destroyed) return;
                // The activity below comes back only when the finishing one was shown (nothing live above it).
                bool wasTop = Stack.Skip(Stack.IndexOf(a) + 1).All(x => x.IsFinishing);
                Pause(a);
                if (a.RequestCode is int code && a.ResultTo is { IsFinishing: false } to)
                    to.OnActivityResult(code, a.ResultCode, a.ResultData);
                var below = Top;
                if (wasTop && below != null && below.State != ActivityState.Resumed) Resume(below, restart: below.State == ActivityState.Stopped);
                Destroy(a);
            });
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public bool MainLauncher { get; set; }
        public string? Label { get; set; }
        public string? Icon { get; set; }
        public string? RoundIcon { get; set; }
        public string? Theme { get; set; }
        public LaunchMode LaunchMode { get; set; }
        public SoftInput WindowSoftInputMode { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
        public bool NoHistory { get; set; }
        public bool Exported { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ApplicationAttribute : Attribute
    {
        public bool Debuggable { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
        public string? Name { get; set; }
        public bool Exported { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions) { Actions = actions; }
        public string[] Actions { get; }
        public string[]? Categories { get; set; }
        public bool AutoVerify { get; set; }
        public string? DataHost { get; set; }
        public string[]? DataPaths { get; set; }
        public string? DataPathPrefix { get; set; }
        public string? DataScheme { get; set; }
        public string[]? DataSchemes { get; set; }

        /// <summary>Whether an implicit intent (action and data) falls in this filter.</summary>
        internal bool Matches(Intent intent)
        {
            // Categories are never consulted here, whereas Android requires each category of the
            // intent to be declared in the filter.
            if (intent.Action == null || !Actions.Contains(intent.Action)) return false;
            if (intent.Data == null) return DataScheme == null && DataSchemes == null;
            var schemes = (DataSchemes ?? Array.Empty<string>()).Concat(DataScheme == null ? Array.Empty<string>() : new[] { DataScheme }).ToList();
            if (schemes.Count > 0 && !schemes.Contains(intent.Data.Scheme)) return false;
            if (DataHost != null && DataHost != intent.Data.Host) return false;
            var path = intent.Data.Path ?? "";
            var prefixes = DataPathPrefix == null ? new List<string>() : new List<string> { DataPathPrefix };
            var paths = (DataPaths ?? Array.Empty<string>()).ToList();
            if (prefixes.Count + paths.Count == 0) return true;
            // A '*' in a declared path is taken as "any characters" (as in pathPattern), so "/*" takes every path.
            static bool Glob(string pattern, string value, bool prefix) =>
                System.Text.RegularExpressions.Regex.IsMatch(value, "^" + string.Join(".*", pattern.Split('*').Select(System.Text.RegularExpressions.Regex.Escape)) + (prefix ? "" : "$"));
            // Android compares path literally and pathPrefix as a plain prefix, so a '*' there
            // only matches a '*'. Here it widens both.
            return prefixes.Any(p => Glob(p, path, true)) || paths.Any(p => Glob(p, path, false));
        }
    }

    // ---- Dialogs ----

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which) { Which = which; }
        public int Which { get; }
    }

    public interface IDialogInterfaceOnDismissListener { void OnDismiss(IDialogInterface? dialog); }
    /// <summary>A dialog: shown dialogs are recorded until answered or dismissed.</summary>
    public class Dialog : Java.Lang.Object, IDialogInterface
    {
        public const int ButtonPositive = -1, ButtonNegative = -2, ButtonNeutral = -3;

        public Dialog(Context context) { Context = context; }
        /// <summary>
        /// The theme id is dropped, unlike Android, which styles the dialog with it.
        /// </summary>
        public Dialog(Context context, int themeResId) { Context = context; }

        public Context Context { get; }
        public string? TitleText { get; protected set; }
        public bool IsShowing { get; private set; }
        public bool Cancelable { get; set; } = true;
        public event EventHandler? DismissEvent;
        internal IDialogInterfaceOnDismissListener? DismissListener;

        public virtual void SetTitle(string? title) => TitleText = title;
        public void SetCancelable(bool flag) => Cancelable = flag;
        public void SetOnDismissListener(IDialogInterfaceOnDismissListener? listener) => DismissListener = listener;

        /// <summary>
        /// Showing only records the dialog in Host.OpenDialogs; no window is created, unlike
        /// Android.
        /// </summary>
        public virtual void Show()
        {
            if (IsShowing) return;
            IsShowing = true;
            Host.OpenDialogs.Add(this);
        }
        public virtual void Dismiss()
        {
            if (!IsShowing) return;
            IsShowing = false;
            Host.OpenDialogs.Remove(this);
            DismissListener?.OnDismiss(this);
            DismissEvent?.Invoke(this, EventArgs.Empty);
        }
        /// <summary>
        /// Here Hide dismisses: it fires the dismiss listener and event and drops the dialog from
        /// Host.OpenDialogs. Android's Hide only hides the window and keeps the dialog for a later
        /// Show.
        /// </summary>
        public void Hide() => Dismiss();
        /// <summary>
        /// No cancel listener runs before dismissing here, unlike Android, where Cancel notifies it
        /// first.
        /// </summary>
        public void Cancel() => Dismiss();

        /// <summary>Buttons ("positive", "negative", "neutral" with their labels) and list items, for the driver.</summary>
        public virtual IReadOnlyList<string> Choices => Array.Empty<string>();
        public virtual string? MessageText => null;
        /// <summary>Answers the dialog: a button by label or kind, or a list item by label or index.</summary>
        public virtual bool Answer(string choice) { Dismiss(); return true; }
    }

    public class AlertDialog : Dialog
    {
        internal string? Message;
        internal string[]? Items;
        internal EventHandler<DialogClickEventArgs>? ItemsHandler;
        internal readonly Dictionary<int, (string text, EventHandler<DialogClickEventArgs>? handler)> Buttons = new();

        public AlertDialog(Context context) : base(context) { }
        public AlertDialog(Context context, int themeResId) : base(context, themeResId) { }
        /// <summary>
        /// cancelHandler is ignored here, whereas Android calls it when the dialog is canceled.
        /// </summary>
        protected AlertDialog(Context context, bool cancelable, EventHandler? cancelHandler) : base(context) { Cancelable = cancelable; }

        public void SetMessage(string? message) => Message = message;

        public override string? MessageText => Message;
        public override IReadOnlyList<string> Choices =>
            (Items ?? Array.Empty<string>()).Concat(Buttons.OrderBy(b => b.Key).Select(b => b.Value.text)).ToList();

        public override bool Answer(string choice)
        {
            if (Items != null)
            {
                int index = Array.IndexOf(Items, choice);
                if (index < 0 && int.TryParse(choice, out var n) && n >= 0 && n < Items.Length) index = n;
                if (index >= 0) { ItemsHandler?.Invoke(this, new DialogClickEventArgs(index)); Dismiss(); return true; }
            }
            foreach (var (which, (text, handler)) in Buttons)
            {
                var kind = which switch { ButtonPositive => "positive", ButtonNegative => "negative", _ => "neutral" };
                if (string.Equals(text, choice, StringComparison.OrdinalIgnoreCase) || kind == choice)
                {
                    handler?.Invoke(this, new DialogClickEventArgs(which));
                    Dismiss();
                    return true;
                }
            }
            if (choice == "cancel" && Cancelable) { Dismiss(); return true; }
            return false;
        }

        public class Builder : Java.Lang.Object
        {
            readonly Context _context;
            readonly int _theme;
            string? _title, _message;
            string[]? _items;
            EventHandler<DialogClickEventArgs>? _itemsHandler;
            bool _cancelable = true;
            IDialogInterfaceOnDismissListener? _dismiss;
            readonly Dictionary<int, (string, EventHandler<DialogClickEventArgs>?)> _buttons = new();

            public Builder(Context context) { _context = context; }
            public Builder(Context context, int themeResId) { _context = context; _theme = themeResId; }

            public Builder SetTitle(string? title) { _title = title; return this; }
            public Builder SetMessage(string? message) { _message = message; return this; }
            public Builder SetCancelable(bool cancelable) { _cancelable = cancelable; return this; }
            public Builder SetItems(string[] items, EventHandler<DialogClickEventArgs> handler) { _items = items; _itemsHandler = handler; return this; }
            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs>? handler) { _buttons[ButtonPositive] = (text, handler); return this; }
            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs>? handler) { _buttons[ButtonNegative] = (text, handler); return this; }
            public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs>? handler) { _buttons[ButtonNeutral] = (text, handler); return this; }
            public Builder SetOnDismissListener(IDialogInterfaceOnDismissListener? listener) { _dismiss = listener; return this; }

            public AlertDialog Create()
            {
                var d = new AlertDialog(_context, _theme) { Message = _message, Items = _items, ItemsHandler = _itemsHandler, Cancelable = _cancelable };
                d.SetTitle(_title);
                d.SetOnDismissListener(_dismiss);
                foreach (var b in _buttons) d.Buttons[b.Key] = b.Value;
                return d;
            }

            public AlertDialog Show() { var d = Create(); d.Show(); return d; }
        }
    }

    public class DatePickerDialog : AlertDialog
    {
        readonly EventHandler<DateSetEventArgs>? _callBack;

        public DatePickerDialog(Context context, EventHandler<DateSetEventArgs> callBack, int year, int monthOfYear, int dayOfMonth)
            : this(context, 0, callBack, year, monthOfYear, dayOfMonth) { }
        public DatePickerDialog(Context context, int theme, EventHandler<DateSetEventArgs> callBack, int year, int monthOfYear, int dayOfMonth) : base(context, theme)
        {
            _callBack = callBack;
            DatePicker = new DatePicker(context);
            DatePicker.UpdateDate(year, monthOfYear, dayOfMonth);
        }

        public DatePicker DatePicker { get; }
        public override IReadOnlyList<string> Choices => new[] { "yyyy-MM-dd", "cancel" };
        public override string? MessageText => $"date {DatePicker.DateTime:yyyy-MM-dd}";

        /// <summary>Picks a date (yyyy-MM-dd); "ok" keeps the shown one, "cancel" dismisses.</summary>
        public override bool Answer(string choice)
        {
            if (choice == "cancel") { Dismiss(); return true; }
            var date = choice == "ok" ? DatePicker.DateTime : DateTime.Parse(choice, System.Globalization.CultureInfo.InvariantCulture);
            DatePicker.UpdateDate(date.Year, date.Month - 1, date.Day);
            _callBack?.Invoke(this, new DateSetEventArgs(DatePicker, date.Year, date.Month - 1, date.Day));
            Dismiss();
            return true;
        }

        public class DateSetEventArgs : EventArgs
        {
            public DateSetEventArgs(DatePicker view, int year, int monthOfYear, int dayOfMonth)
            { View = view; Year = year; MonthOfYear = monthOfYear; DayOfMonth = dayOfMonth; }
            public DatePicker View { get; }
            public int Year { get; }
            public int MonthOfYear { get; }
            public int DayOfMonth { get; }
            public DateTime Date => new DateTime(Year, MonthOfYear + 1, DayOfMonth);
        }
    }

    public class TimePickerDialog : AlertDialog
    {
        readonly EventHandler<TimeSetEventArgs>? _callBack;
        int _hour, _minute;

        public TimePickerDialog(Context context, EventHandler<TimeSetEventArgs> callBack, int hourOfDay, int minute, bool is24HourView)
            : this(context, 0, callBack, hourOfDay, minute, is24HourView) { }
        /// <summary>
        /// is24HourView is ignored, and MessageText always shows 24-hour HH:mm. Android lays the
        /// picker out in 12- or 24-hour form from this flag.
        /// </summary>
        public TimePickerDialog(Context context, int theme, EventHandler<TimeSetEventArgs> callBack, int hourOfDay, int minute, bool is24HourView) : base(context, theme)
        { _callBack = callBack; _hour = hourOfDay; _minute = minute; }

        public override IReadOnlyList<string> Choices => new[] { "HH:mm", "cancel" };
        public override string? MessageText => $"time {_hour:00}:{_minute:00}";

        /// <summary>Picks a time (HH:mm); "ok" keeps the shown one, "cancel" dismisses.</summary>
        public override bool Answer(string choice)
        {
            if (choice == "cancel") { Dismiss(); return true; }
            if (choice != "ok") { var t = TimeSpan.Parse(choice, System.Globalization.CultureInfo.InvariantCulture); _hour = t.Hours; _minute = t.Minutes; }
            _callBack?.Invoke(this, new TimeSetEventArgs(_hour, _minute));
            Dismiss();
            return true;
        }

        public class TimeSetEventArgs : EventArgs
        {
            public TimeSetEventArgs(int hourOfDay, int minute) { HourOfDay = hourOfDay; Minute = minute; }
            public int HourOfDay { get; }
            public int Minute { get; }
        }
    }

    // ---- Notifications ----

    public enum NotificationImportance { None = 0, Min = 1, Low = 2, Default = 3, High = 4, Max = 5 }

    public class NotificationChannel : Java.Lang.Object
    {
        public NotificationChannel(string id, string name, NotificationImportance importance) { Id = id; Name = name; Importance = importance; }
        public string Id { get; }
        public string Name { get; }
        public NotificationImportance Importance { get; }
        public string? Description { get; set; }
    }

    public class Notification : Java.Lang.Object
    {
        public string? ChannelId { get; internal set; }
        public string? Title { get; internal set; }
        public string? Text { get; internal set; }
        public int SmallIcon { get; internal set; }
        public int Number { get; internal set; }
        public int Color { get; internal set; }
        public int Priority { get; internal set; }
        public bool AutoCancel { get; internal set; }
        public long When { get; internal set; }
        public Android.Net.Uri? Sound { get; internal set; }
        public PendingIntent? ContentIntent { get; internal set; }
        public override string ToString() => $"[{ChannelId}] {Title}: {Text}" + (Number > 0 ? $" ({Number})" : "");
    }

    /// <summary>Keeps the posted notifications; tapping one (Host.TapNotification) sends its PendingIntent.</summary>
    public class NotificationManager : Java.Lang.Object
    {
        internal static NotificationManager Instance { get; } = new();
        internal readonly Dictionary<(string? tag, int id), Notification> Active = new();
        internal readonly Dictionary<string, NotificationChannel> Channels = new();

        public void CreateNotificationChannel(NotificationChannel channel) { lock (Channels) Channels[channel.Id] = channel; }
        public void Notify(string? tag, int id, Notification notification) { lock (Active) Active[(tag, id)] = notification; lock (Host.Notifications) Host.Notifications.Add(notification); }
        public void Cancel(string? tag, int id) { lock (Active) Active.Remove((tag, id)); }
    }

    [Flags]
    public enum PendingIntentFlags { OneShot = 0x40000000, NoCreate = 0x20000000, CancelCurrent = 0x10000000, UpdateCurrent = 0x08000000, Immutable = 0x04000000, Mutable = 0x02000000 }

    public class PendingIntent : Java.Lang.Object
    {
        PendingIntent(Context context, Intent intent) { Context = context; Intent = intent; }
        public Context Context { get; }
        public Intent Intent { get; }
        /// <summary>
        /// requestCode and flags are ignored, so every call builds a new PendingIntent. Android
        /// returns the existing one for an equal intent and request code, and honours flags such as
        /// UpdateCurrent, CancelCurrent, OneShot and NoCreate.
        /// </summary>
        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new(context, intent);
        public void Send() => ActivityManager.Start(Context, Intent, null);
    }
}
