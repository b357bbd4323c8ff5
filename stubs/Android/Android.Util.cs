// Stand-in for Android.Util: DisplayMetrics (a fixed 1080x1920 portrait screen) and IAttributeSet (the attributes of an
// inflated XML element).
using System.Globalization;
using System.Xml.Linq;

namespace Android.Util
{
    public class DisplayMetrics : Java.Lang.Object
    {
        public float Density { get; set; } = 2f;
        public float ScaledDensity { get; set; } = 2f;
        public int WidthPixels { get; set; } = 1080;
        public int HeightPixels { get; set; } = 1920;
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
}
