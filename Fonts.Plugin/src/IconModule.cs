using System.Collections.Generic;
using System.Linq;

namespace Fonts.Plugin
{
    /// <summary>
    /// A font file and its icons. The list is kept as given, not copied, so icons added to it
    /// later are found too.
    /// </summary>
    public abstract class IconModule
    {
        protected IconModule(string fontFamily, string fontName, string fontPath, IList<IIcon> icons)
        {
            FontFamily = fontFamily;
            FontName = fontName;
            FontPath = fontPath;
            Icons = icons;
        }

        public string FontFamily { get; }

        public string FontName { get; }

        public string FontPath { get; }

        public IList<IIcon> Icons { get; }

        public IIcon GetIcon(string key) => Icons.FirstOrDefault(i => i.Key == key);

        public bool Contains(IIcon icon) => Icons.Contains(icon);
    }
}
