// Stand-in for Android.Util: DisplayMetrics (a fixed 1080x1920 portrait screen), IAttributeSet (the attributes of an
// inflated XML element), Log and TypedValue.
using System.Globalization;
using System.Xml.Linq;

namespace Android.Util
{
    public class DisplayMetrics : Java.Lang.Object
    {
        public float Density { get; set; } = 2f;
        public float ScaledDensity { get; set; } = 2f;
        public int DensityDpi { get; set; } = 320;
        public int WidthPixels { get; set; } = 1080;
        public int HeightPixels { get; set; } = 1920;
        public float Xdpi { get; set; } = 320f;
        public float Ydpi { get; set; } = 320f;
    }

    public interface IAttributeSet
    {
        int AttributeCount { get; }
        string GetAttributeName(int index);
        string GetAttributeValue(int index);
        /// <summary>Value of an attribute by local name; a null namespace matches any.</summary>
        string? GetAttributeValue(string? namespaceUri, string name);
    }

    /// <summary>The attributes of one layout element.</summary>
    internal sealed class XmlAttributeSet : Java.Lang.Object, IAttributeSet
    {
        readonly List<XAttribute> _attrs;
        public XmlAttributeSet(XElement element) { _attrs = element.Attributes().Where(a => !a.IsNamespaceDeclaration).ToList(); }
        public int AttributeCount => _attrs.Count;
        public string GetAttributeName(int index) => _attrs[index].Name.LocalName;
        public string GetAttributeValue(int index) => _attrs[index].Value;
        public string? GetAttributeValue(string? namespaceUri, string name) =>
            _attrs.FirstOrDefault(a => a.Name.LocalName == name && (namespaceUri == null || a.Name.NamespaceName == namespaceUri))?.Value;
        internal string? Android(string name) => GetAttributeValue("http://schemas.android.com/apk/res/android", name);
    }

    public static class Log
    {
        public static bool Enabled { get; set; } = false;
        static int Write(string level, string tag, string msg) { if (Enabled) Console.Error.WriteLine($"{level}/{tag}: {msg}"); return 0; }
        public static int Debug(string tag, string msg) => Write("D", tag, msg);
        public static int Info(string tag, string msg) => Write("I", tag, msg);
        public static int Warn(string tag, string msg) => Write("W", tag, msg);
        public static int Error(string tag, string msg) => Write("E", tag, msg);
        public static int Verbose(string tag, string msg) => Write("V", tag, msg);
    }

    public enum ComplexUnitType { Px = 0, Dip = 1, Sp = 2, Pt = 3, In = 4, Mm = 5 }

    public class TypedValue : Java.Lang.Object
    {
        public static float ApplyDimension(ComplexUnitType unit, float value, DisplayMetrics metrics) => unit switch
        {
            ComplexUnitType.Dip => value * metrics.Density,
            ComplexUnitType.Sp => value * metrics.ScaledDensity,
            ComplexUnitType.Pt => value * metrics.Xdpi / 72f,
            ComplexUnitType.In => value * metrics.Xdpi,
            ComplexUnitType.Mm => value * metrics.Xdpi / 25.4f,
            _ => value,
        };
    }
}
