/*
 * Maps category icon class names to Android color resource ids and turns a class name into one,
 * with a fallback. The values are resource ids, not packed colors, so callers still resolve them
 * through a Context before drawing.
 */
using System.Collections.Generic;
using Android.Graphics;
using Android.OS;
using Android.Provider;
using Brivilor.Core;

namespace Brivilor.Droid.Core.Theme;


public static class AppTheme
{
    /// <summary>
    /// Public and mutable, and keyed with the default string comparer, so lookups are ordinal and
    /// case-sensitive.
    /// </summary>
    public static Dictionary<string, int> CatIconColor = new Dictionary<string, int>()
    {
        { "geo-pin-green", Resource.Color.geo_pin_green },
        { "geo-pin-light-green", Resource.Color.geo_pin_light_green },
        { "geo-pin-dark-green", Resource.Color.geo_pin_dark_green },

        { "geo-pin-red", Resource.Color.geo_pin_red },
        { "geo-pin-light-red", Resource.Color.geo_pin_light_red },
        { "geo-pin-dark-red", Resource.Color.geo_pin_dark_red },

        { "geo-pin-blue", Resource.Color.geo_pin_blue },
        { "geo-pin-light-blue", Resource.Color.geo_pin_light_blue },
        { "geo-pin-dark-blue", Resource.Color.geo_pin_dark_blue },

        { "geo-pin-turquoise", Resource.Color.geo_pin_turquoise },
        { "geo-pin-light-turquoise", Resource.Color.geo_pin_light_turquoise },
        { "geo-pin-orange", Resource.Color.geo_pin_orange },

        { "geo-pin-light-orange", Resource.Color.geo_pin_light_orange },
        { "geo-pin-dark-orange", Resource.Color.geo_pin_dark_orange },
        { "geo-pin-gray", Resource.Color.geo_pin_gray },

        { "geo-pin-light-gray", Resource.Color.geo_pin_light_gray },
        { "geo-pin-dark-gray", Resource.Color.geo_pin_dark_gray },
        { "geo-pin-yellow", Resource.Color.geo_pin_yellow },

        { "geo-pin-light-yellow", Resource.Color.geo_pin_light_yellow },
        { "geo-pin-dark-yellow", Resource.Color.geo_pin_dark_yellow },
        { "geo-pin-purple", Resource.Color.geo_pin_purple },

        { "geo-pin-light-purple", Resource.Color.geo_pin_light_purple },
        { "geo-pin-dark-purple", Resource.Color.geo_pin_dark_purple },
        { "geo-pin-pink", Resource.Color.geo_pin_pink },

        { "geo-pin-light-pink", Resource.Color.geo_pin_light_pink },
        { "geo-pin-dark-pink", Resource.Color.geo_pin_dark_pink },
        { "geo-pin-brown", Resource.Color.geo_pin_brown },
        { "geo-pin-light-brown", Resource.Color.geo_pin_light_brown },
    };

    /// <summary>
    /// Written as an extension, so callers can write cls.GetCatIconColor(); the default value
    /// passed in is itself a resource id.
    /// </summary>
    public static int GetCatIconColor(this string cls, int? defaultColor = default)
    {
        // Null, empty or unknown names fall back. For example, geo-pin-red gives geo_pin_red,
        // while Geo-Pin-Red gives defaultColor, or Bleu_geoloc when none is passed.
        if (string.IsNullOrEmpty(cls) || !CatIconColor.ContainsKey(cls))
            return defaultColor ?? Resource.Color.Bleu_geoloc;

        return CatIconColor[cls];
    }
}
