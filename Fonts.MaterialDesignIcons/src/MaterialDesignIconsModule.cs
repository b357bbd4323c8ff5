/*
 * Defines an icon font module whose constructor passes two names, a TTF file name and the icon
 * collection to IconModule.
 */
using Fonts.Plugin;

namespace Fonts.MaterialDesignIcons;

public sealed class MaterialDesignIconsModule : IconModule
{
    public MaterialDesignIconsModule() : base("Material Design Icons", "Material-Design-Icons", "materialdesignicons-webfont.ttf", MaterialDesignIconsCollection.Icons)
    {
    }
}
