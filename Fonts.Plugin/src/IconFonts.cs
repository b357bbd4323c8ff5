using System.Collections.Generic;
using System.Linq;

namespace Fonts.Plugin
{
    /// <summary>
    /// The registered icon modules, searched by exact key: key prefixes do not always match the
    /// module names.
    /// </summary>
    public static class IconFonts
    {
        private static readonly IconModuleList _modules = new IconModuleList();

        public static IconModuleList With(IconModule module) => _modules.With(module);

        public static IIcon FindIconForKey(string key) =>
            _modules.Select(m => m.GetIcon(key)).FirstOrDefault(i => i != null);

        public static IconModule FindModuleOf(IIcon icon) => _modules.FirstOrDefault(m => m.Contains(icon));

        public sealed class IconModuleList : List<IconModule>
        {
            public IconModuleList With(IconModule module)
            {
                if (!this.Any(m => m.GetType() == module.GetType()))
                    Add(module);
                return this;
            }
        }
    }
}
