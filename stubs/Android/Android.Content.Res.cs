// Stand-in for Android.Content.Res (Resources, TypedArray, ColorStateList, AssetManager) and the resource table
// behind them: ids and names come from the app's generated _Microsoft.Android.Resource.Designer.ResourceConstant,
// values from the app's Resources/values/*.xml copied beside it.
using System.Globalization;
using System.Reflection;
using System.Xml.Linq;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;

namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
        /// <summary>
        /// Android's Resources.System holds only framework resources; in this stub it serves the
        /// app's own table too.
        /// </summary>
        public static Resources System { get; } = new();

        public DisplayMetrics DisplayMetrics { get; } = new();

        public float GetDimension(int id) => ResourceTable.ParseDimension(Value(id, "dimen"), DisplayMetrics);
        /// <summary>
        /// Id 0 gives 0 here, where Android throws NotFoundException. Android also turns a non-zero
        /// dimension under one pixel into 1 and rounds halves up, while Math.Round may give 0 or
        /// round 2.5 down to 2.
        /// </summary>
        public int GetDimensionPixelSize(int id) => id == 0 ? 0 : (int)Math.Round(GetDimension(id));
        public int GetInteger(int id) => int.Parse(Value(id, "integer"), CultureInfo.InvariantCulture);
        public string GetString(int id) => Value(id, "string");
        public int GetColor(int id) => ResourceTable.ParseColor(Value(id, "color"));
        public ColorStateList GetColorStateList(int id) => ResourceTable.ColorStateListOf(id);
        public Drawable GetDrawable(int id) => new ResourceDrawable(id);

        /// <summary>The id of a resource by name; 0 when none (framework resources are not held).</summary>
        public int GetIdentifier(string name, string defType, string? defPackage)
        {
            // Android looks up framework resources for the "android" package; this stub always
            // gives 0 for them.
            if (defPackage == "android") return 0;
            return ResourceTable.IdOf(defType, name);
        }

        public Stream OpenRawResource(int id) => File.OpenRead(ResourceTable.FilePath(id));

        string Value(int id, string type)
        {
            var (t, name) = ResourceTable.NameOf(id);
            return ResourceTable.Values.TryGetValue((t, name), out var v) ? ResourceTable.Resolve(v) : throw new NotFoundException(id);
        }

        public class NotFoundException : Java.Lang.Exception
        {
            public NotFoundException(int id) : base($"Resource ID #0x{id:x} ({ResourceTable.Describe(id)}) not found") { }
            public NotFoundException(string message) : base(message) { }
        }
    }

    /// <summary>Attribute values of one inflated element, in the order of a styleable array.</summary>
    public class TypedArray : Java.Lang.Object
    {
        readonly string?[] _values;

        internal TypedArray(Resources res, IAttributeSet? attrs, int[] styleable)
        {
            _values = (styleable ?? Array.Empty<int>()).Select(attrId =>
            {
                var name = ResourceTable.AttributeName(attrId);
                var raw = name == null ? null : attrs?.GetAttributeValue(null, name);
                return raw == null ? null : ResourceTable.Resolve(raw);
            }).ToArray();
        }

        public string? GetString(int index) => index < _values.Length ? _values[index] : null;
        /// <summary>
        /// Does nothing here, whereas Android returns the array to a pool and throws when it is
        /// recycled twice.
        /// </summary>
        public void Recycle() { }
    }

    public class ColorStateList : Java.Lang.Object
    {
        /// <summary>
        /// Holds a single colour: unlike Android, view states never select another one.
        /// </summary>
        public ColorStateList(int defaultColor) { DefaultColor = defaultColor; }
        public int DefaultColor { get; }
    }

    /// <summary>The app's Assets folder, as copied beside the app.</summary>
    public class AssetManager : Java.Lang.Object
    {
        internal static AssetManager Instance { get; } = new();
        public static string Root => global::System.IO.Path.Combine(AppContext.BaseDirectory, "Assets");
        public Stream Open(string fileName) => File.OpenRead(global::System.IO.Path.Combine(Root, fileName));
    }
}

namespace Android.Runtime
{
    /// <summary>
    /// Resource ids and values of the app: ids and names from the designer class
    /// (_Microsoft.Android.Resource.Designer.ResourceConstant, nested class per type), values from
    /// Resources/values/*.xml, files from Resources/&lt;type&gt;/ and the manifest beside the app.
    /// </summary>
    internal static class ResourceTable
    {
        static readonly object Gate = new();
        static bool _loaded;
        static readonly Dictionary<int, (string type, string name)> ById = new();
        static readonly Dictionary<(string type, string name), int> ByName = new();
        internal static readonly Dictionary<(string type, string name), string> Values = new();
        static int _nextSynthetic = 0x7f7f0000;
        static string? _package;

        internal static Type? DesignerType;
        internal const int ContentId = 0x01020002;

        public static string BaseDirectory => Path.Combine(AppContext.BaseDirectory, "Resources");
        public static string PackageName { get { Load(); return _package ?? "com.brivilor.android.fr"; } }
        public static int VersionCode { get; private set; } = 1;
        public static string VersionName { get; private set; } = "1.0";

        static readonly Dictionary<string, string> Kinds = new()
        {
            ["Animation"] = "anim", ["Animator"] = "animator", ["Array"] = "array", ["Attribute"] = "attr", ["Boolean"] = "bool",
            ["Color"] = "color", ["Dimension"] = "dimen", ["Drawable"] = "drawable", ["Font"] = "font", ["Id"] = "id",
            ["Integer"] = "integer", ["Layout"] = "layout", ["Menu"] = "menu", ["Mipmap"] = "mipmap", ["Plurals"] = "plurals",
            ["Raw"] = "raw", ["String"] = "string", ["Style"] = "style", ["Xml"] = "xml",
        };

        static Type? FindDesigner()
        {
            if (DesignerType != null) return DesignerType;
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (asm.IsDynamic) continue;
                var t = asm.GetType("_Microsoft.Android.Resource.Designer.ResourceConstant", false);
                if (t != null) return t;
            }
            return null;
        }

        internal static void Load()
        {
            lock (Gate)
            {
                if (_loaded) return;
                _loaded = true;
                ById[ContentId] = ("id", "content");
                var designer = FindDesigner();
                if (designer != null)
                {
                    foreach (var nested in designer.GetNestedTypes())
                    {
                        if (!Kinds.TryGetValue(nested.Name, out var kind)) continue;
                        foreach (var f in nested.GetFields(BindingFlags.Public | BindingFlags.Static))
                        {
                            if (f.FieldType != typeof(int)) continue;
                            var id = (int)f.GetValue(null)!;
                            ById.TryAdd(id, (kind, f.Name));
                            ByName[(kind, f.Name)] = id;
                        }
                    }
                }
                var values = Path.Combine(BaseDirectory, "values");
                if (Directory.Exists(values))
                    foreach (var file in Directory.GetFiles(values, "*.xml")) LoadValues(file);
                LoadManifest();
            }
        }

        static void LoadValues(string file)
        {
            var root = XDocument.Load(file).Root;
            if (root == null) return;
            foreach (var e in root.Elements())
            {
                var name = (string?)e.Attribute("name");
                if (name == null) continue;
                // Values only: ids, attrs, styleables and public.xml entries come from the designer class.
                var type = e.Name.LocalName == "item" ? (string?)e.Attribute("type") : e.Name.LocalName;
                if (type is not ("string" or "color" or "dimen" or "integer" or "bool" or "style")) continue;
                Values[(type, name)] = Values[(type, Field(name))] = type == "string" ? Unescape(e.Value) : e.Value.Trim();
                Register(type, name);
            }
        }

        /// <summary>Gives a value that the designer class does not list an id of its own.</summary>
        static void Register(string type, string name)
        {
            if (ByName.ContainsKey((type, Field(name)))) { ByName[(type, name)] = ByName[(type, Field(name))]; return; }
            var id = _nextSynthetic++;
            ById[id] = (type, Field(name));
            ByName[(type, Field(name))] = id;
            ByName[(type, name)] = id;
        }

        static string Unescape(string s) => s.Replace("\\'", "'").Replace("\\\"", "\"").Replace("\\n", "\n").Trim('"');
        static string Field(string name) => name.Replace('.', '_').Replace('-', '_');

        static void LoadManifest()
        {
            var path = Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml");
            if (!File.Exists(path)) return;
            var root = XDocument.Load(path).Root!;
            XNamespace android = "http://schemas.android.com/apk/res/android";
            _package = (string?)root.Attribute("package");
            if (int.TryParse((string?)root.Attribute(android + "versionCode"), out var code)) VersionCode = code;
            VersionName = (string?)root.Attribute(android + "versionName") ?? VersionName;
        }

        public static (string type, string name) NameOf(int id)
        {
            Load();
            return ById.TryGetValue(id, out var n) ? n : throw new Content.Res.Resources.NotFoundException($"Resource ID #0x{id:x} not found");
        }

        public static bool TryNameOf(int id, out (string type, string name) n) { Load(); return ById.TryGetValue(id, out n); }

        public static string Describe(int id) => TryNameOf(id, out var n) ? $"{n.type}/{n.name}" : id.ToString();

        public static int IdOf(string type, string name)
        {
            Load();
            if (ByName.TryGetValue((type, name), out var id) || ByName.TryGetValue((type, Field(name)), out id)) return id;
            return 0;
        }

        /// <summary>Id of "@+id/x", "@id/x", "@android:id/x"; new names get an id of their own.</summary>
        public static int IdFromXml(string value)
        {
            if (value.StartsWith("@android:id/")) return value == "@android:id/content" ? ContentId : 0;
            var name = value.Substring(value.IndexOf('/') + 1);
            var id = IdOf("id", name);
            if (id != 0) return id;
            lock (Gate)
            {
                id = _nextSynthetic++;
                ById[id] = ("id", name);
                ByName[("id", name)] = id;
            }
            return id;
        }

        public static string? AttributeName(int attrId) => TryNameOf(attrId, out var n) && n.type == "attr" ? n.name : null;

        /// <summary>Follows @type/name references to their value.</summary>
        public static string Resolve(string value)
        {
            for (int i = 0; i < 10 && value.StartsWith("@") && !value.StartsWith("@android:") && value.Contains('/'); i++)
            {
                var slash = value.IndexOf('/');
                var type = value.Substring(1, slash - 1).TrimStart('+');
                var name = value.Substring(slash + 1);
                if (!Values.TryGetValue((type, name), out var next) && !Values.TryGetValue((type, Field(name)), out next)) break;
                value = next;
            }
            // Only these three framework colours are known here; any other @android: value stays
            // as written, and ParseColor rejects it.
            if (value == "@android:color/transparent") return "#00000000";
            if (value == "@android:color/white") return "#FFFFFFFF";
            if (value == "@android:color/black") return "#FF000000";
            return value;
        }

        public static string FilePath(int id)
        {
            var (type, name) = NameOf(id);
            var dir = Path.Combine(BaseDirectory, type);
            var file = Directory.Exists(dir) ? Directory.GetFiles(dir, name + ".*").FirstOrDefault() : null;
            return file ?? throw new Content.Res.Resources.NotFoundException($"No file for {type}/{name} in {dir}");
        }

        public static string LayoutPath(int id)
        {
            var (type, name) = NameOf(id);
            return Path.Combine(BaseDirectory, "layout", name + ".xml");
        }

        public static int ParseColor(string value)
        {
            value = Resolve(value).Trim();
            if (!value.StartsWith("#")) throw new FormatException("Not a colour: " + value);
            var hex = value.Substring(1);
            if (hex.Length is 3 or 4) hex = string.Concat(hex.Select(c => $"{c}{c}"));
            if (hex.Length == 6) hex = "FF" + hex;
            return unchecked((int)uint.Parse(hex, NumberStyles.HexNumber));
        }

        public static Content.Res.ColorStateList ColorStateListOf(int id)
        {
            var (type, name) = NameOf(id);
            if (Values.TryGetValue((type, name), out var v)) return new Content.Res.ColorStateList(ParseColor(v));
            // A selector file (res/color or res/drawable): its default item's colour.
            var path = FilePath(id);
            XNamespace android = "http://schemas.android.com/apk/res/android";
            var items = XDocument.Load(path).Root!.Elements("item").ToList();
            // Android takes the first item whose states match, while this stub takes the last item
            // that has a colour, whatever states that item requires.
            var last = items.LastOrDefault(i => i.Attribute(android + "color") != null);
            return new Content.Res.ColorStateList(last == null ? 0 : ParseColor((string)last.Attribute(android + "color")!));
        }

        public static float ParseDimension(string value, DisplayMetrics metrics)
        {
            value = Resolve(value).Trim();
            var unit = new string(value.Reverse().TakeWhile(char.IsLetter).Reverse().ToArray());
            var number = float.Parse(value.Substring(0, value.Length - unit.Length), CultureInfo.InvariantCulture);
            // Units pt, in and mm fall through as plain pixels here, where Android converts them
            // using the screen's dpi.
            return unit switch
            {
                "dp" or "dip" => number * metrics.Density,
                "sp" => number * metrics.ScaledDensity,
                _ => number,
            };
        }
    }
}
