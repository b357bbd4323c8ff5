using System.Collections.Generic;
using Android.Content;
using Android.Graphics;

namespace Fonts.Plugin
{
    /// <summary>
    /// Android side of the icon modules: each module's font file is loaded once from the app's
    /// assets.
    /// </summary>
    public static class IconModuleExtensions
    {
        static readonly Dictionary<string, Typeface> _typefaces = new Dictionary<string, Typeface>();

        public static Typeface ToTypeface(this IconModule module, Context context)
        {
            if (!_typefaces.TryGetValue(module.FontPath, out var typeface))
            {
                typeface = Typeface.CreateFromAsset(context.Assets, module.FontPath);
                _typefaces[module.FontPath] = typeface;
            }
            return typeface;
        }
    }
}
