// Stand-in for Android.Content and Android.Content.PM: Context, Intent, ContentResolver, dialog interfaces,
// PackageManager and the manifest enums.
using Android.App;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Util;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public const string InputMethodService = "input_method";
        public const string NotificationService = "notification";

        protected Context() { }
        protected Context(IntPtr handle, JniHandleOwnership transfer) { }

        public virtual Context ApplicationContext => (Context?)Application.Current ?? this;
        public virtual Resources Resources => Resources.System;
        public AssetManager Assets => AssetManager.Instance;
        public ContentResolver ContentResolver { get; } = new();
        public PackageManager PackageManager { get; } = new();
        public string PackageName => ResourceTable.PackageName;

        public int GetColor(int id) => Resources.GetColor(id);
        public string GetString(int id) => Resources.GetString(id);

        public virtual Java.Lang.Object? GetSystemService(string name) => name switch
        {
            InputMethodService => Views.InputMethods.InputMethodManager.Instance,
            NotificationService => NotificationManager.Instance,
            _ => null,
        };

        /// <summary>Reads the styleable's attributes from the inflated XML element; missing ones read as null.</summary>
        public TypedArray ObtainStyledAttributes(IAttributeSet? attrs, int[] styleable) => new TypedArray(Resources, attrs, styleable);

        public virtual void StartActivity(Intent intent) => ActivityManager.Start(this, intent, null);

        public Java.IO.File? GetExternalFilesDir(string? type)
        {
            var dir = Path.Combine(Host.DataDirectory, "external", type ?? "");
            Directory.CreateDirectory(dir);
            return new Java.IO.File(dir);
        }

        public virtual void SetTheme(int resid) { }
    }

    public class ContextWrapper : Context
    {
        public ContextWrapper() { }
        public ContextWrapper(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
    }

    public class ContextThemeWrapper : ContextWrapper
    {
        public ContextThemeWrapper() { }
        public ContextThemeWrapper(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
    }

    public class ActivityNotFoundException : Java.Lang.RuntimeException
    {
        public ActivityNotFoundException() { }
        public ActivityNotFoundException(string message) : base(message) { }
    }

    public class ContentResolver : Java.Lang.Object
    {
        /// <summary>Opens file:// and plain-path URIs.</summary>
        public Stream? OpenInputStream(Android.Net.Uri uri) => File.OpenRead(uri.Path ?? uri.ToString());
    }

    public interface IDialogInterface { }

    [Flags]
    public enum ActivityFlags
    {
        NoHistory = 0x40000000, SingleTop = 0x20000000, NewTask = 0x10000000, ClearTop = 0x04000000,
        NoAnimation = 0x00010000, ReorderToFront = 0x00020000, ClearTask = 0x00008000, GrantReadUriPermission = 0x1,
    }

    /// <summary>What an activity is started for: a target type, or an action with data for another app.</summary>
    public class Intent : Java.Lang.Object
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionMain = "android.intent.action.MAIN";
        public const string ActionChooser = "android.intent.action.CHOOSER";
        public const string CategoryBrowsable = "android.intent.category.BROWSABLE";
        public const string CategoryDefault = "android.intent.category.DEFAULT";
        public const string ExtraEmail = "android.intent.extra.EMAIL";
        public const string ExtraStream = "android.intent.extra.STREAM";
        public const string ExtraSubject = "android.intent.extra.SUBJECT";
        public const string ExtraText = "android.intent.extra.TEXT";
        public const string ExtraTitle = "android.intent.extra.TITLE";
        public const string ExtraIntent = "android.intent.extra.INTENT";

        Bundle? _extras;

        public Intent() { }
        public Intent(string? action) { Action = action; }
        public Intent(string? action, Android.Net.Uri? uri) { Action = action; Data = uri; }
        public Intent(Context? packageContext, Type type) { ComponentType = type; }

        /// <summary>The activity class the intent names, or null for an implicit intent.</summary>
        public Type? ComponentType { get; set; }
        public string? Action { get; set; }
        public Android.Net.Uri? Data { get; set; }
        public string? DataString => Data?.ToString();
        public string? Type { get; set; }
        public ActivityFlags Flags { get; set; }
        public List<string> Categories { get; } = new();
        public Bundle? Extras => _extras;
        Bundle Bag => _extras ??= new Bundle();

        public Intent SetAction(string action) { Action = action; return this; }
        public Intent SetType(string type) { Type = type; return this; }
        public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }
        public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
        public Intent AddCategory(string category) { Categories.Add(category); return this; }

        public Intent PutExtra(string name, string? value) { Bag.Values[name] = value; return this; }
        public Intent PutExtra(string name, string[]? value) { Bag.Values[name] = value; return this; }
        public Intent PutExtra(string name, bool value) { Bag.Values[name] = value; return this; }
        public Intent PutExtra(string name, int value) { Bag.Values[name] = value; return this; }
        public Intent PutExtra(string name, long value) { Bag.Values[name] = value; return this; }
        public Intent PutExtra(string name, double value) { Bag.Values[name] = value; return this; }
        public Intent PutExtra(string name, IParcelable? value) { Bag.Values[name] = value; return this; }

        public bool HasExtra(string name) => _extras?.ContainsKey(name) == true;
        public string? GetStringExtra(string name) => _extras?.GetString(name);
        public bool GetBooleanExtra(string name, bool defaultValue) => _extras?.ContainsKey(name) == true ? _extras.GetBoolean(name) : defaultValue;
        public int GetIntExtra(string name, int defaultValue) => _extras?.ContainsKey(name) == true ? _extras.GetInt(name) : defaultValue;
        public double GetDoubleExtra(string name, double defaultValue) => _extras?.ContainsKey(name) == true ? _extras.GetDouble(name) : defaultValue;

        public static Intent CreateChooser(Intent target, string? title)
        {
            var chooser = new Intent(ActionChooser);
            chooser.Bag.Values[ExtraIntent] = target;
            chooser.Bag.Values[ExtraTitle] = title;
            return chooser;
        }

        public override string ToString()
        {
            var extras = _extras == null ? "" : " " + string.Join(", ", _extras.Values.Select(kv => kv.Key + "=" + (kv.Value is string[] a ? string.Join(";", a) : kv.Value)));
            return $"Intent {{ {ComponentType?.Name ?? Action}{(Data != null ? " " + Data : "")}{(Type != null ? " type=" + Type : "")}{extras} }}";
        }
    }
}

namespace Android.Content.PM
{
    public enum Permission { Denied = -1, Granted = 0 }

    [Flags]
    public enum ConfigChanges
    {
        Mcc = 1, Mnc = 2, Locale = 4, Touchscreen = 8, Keyboard = 16, KeyboardHidden = 32, Navigation = 64,
        Orientation = 128, ScreenLayout = 256, UiMode = 512, ScreenSize = 1024, SmallestScreenSize = 2048,
    }

    public enum ScreenOrientation { Unspecified = -1, Landscape = 0, Portrait = 1, User = 2, Behind = 3, Sensor = 4, Nosensor = 5, FullSensor = 10 }

    public class PackageInfo : Java.Lang.Object
    {
        public string? PackageName { get; set; }
        public int VersionCode { get; set; }
        public string? VersionName { get; set; }
    }

    public class PackageManager : Java.Lang.Object
    {
        /// <summary>The app's version, as its AndroidManifest.xml gives it.</summary>
        public PackageInfo GetPackageInfo(string packageName, int flags) => new PackageInfo
        {
            PackageName = packageName,
            VersionCode = ResourceTable.VersionCode,
            VersionName = ResourceTable.VersionName,
        };
    }
}
