/*
 * Row kinds for a feature list; numbering starts at 1, so a default zero value matches no member.
 */
using Android.Graphics.Drawables;
using Android.Opengl;
using Android.Views;
using Android.Widget;

using Brivilor.Core.Helpers;
using Brivilor.Droid.Core;
using Brivilor.Droid.Core.IconFonts;

using Square.Picasso;


namespace Brivilor.Droid.Adapters
{
    public enum FeatureListItemType
    {
        Header = 1,
        Default = 2,
        Days = 3,
        Hours = 4
    }
}
