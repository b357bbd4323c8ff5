/*
 * Row kinds for a schedule list: categories, schedules and an Empty row, numbered from 1.
 */
using Android.Graphics;
using Android.Opengl;
using Android.Text;
using Android.Views;
using Android.Widget;

using Brivilor.Droid.Core;
using Brivilor.Droid.Core.UI.Controls;

using System.ComponentModel;

namespace Brivilor.Droid.Adapters
{
    public enum ScheduleListItemType
    {
        Category = 1,
        Schedule = 2,
        Empty = 3
    }
}
