/*
 * Shows a list of route results, one row each, with an icon for the transport mode, the travel
 * duration and, when known, the distance in smaller gray text. Rebuild replaces the whole
 * collection in one call, and PrepareView fills each row from its result.
 */
using Android.App;
using Android.Views;
using Android.Widget;
using Brivilor.Common.Models;
using Brivilor.Core.Models;
using System.Collections.Generic;
using Android.Graphics;
using AndroidX.Core.Content;
using Brivilor.Core.Extensions;
using Brivilor.Droid.Core.Adapters;
using Brivilor.Droid.Core.Extensions;
using Brivilor.Droid.Core.IconFonts;
using Brivilor.Droid.Core.UI.Controls;

namespace Brivilor.Droid.Adapters
{
  public class ItinaryAdapter
        : ObservableCollectionAdapter<DistanceResult>
    {
        /// <summary>
        /// Hides the base Items behind the range collection type created in the constructor so that
        /// SetItems is available; the cast gives null if the base holds another collection type.
        /// </summary>
        public new RangeObservableCollection<DistanceResult> Items => base.Items as RangeObservableCollection<DistanceResult>;

        public ItinaryAdapter(Activity context)
            : base(context, Resource.Layout.ItineraryItem, new RangeObservableCollection<DistanceResult>())
        {
        }

        public void Rebuild(IEnumerable<DistanceResult> results)
        {
            this.Items.SetItems(results);
        }
        
        protected override void PrepareView(DistanceResult item, View view, int position, bool isNew)
        {
            // Modes without a case keep this generic circle icon.
            var icon = "mdi-circle";
            switch (item.TransportMode)
            {
                case TransportModeEnum.Bicycle:
                    icon = "mdi-bike";
                    break;

                case TransportModeEnum.Car:
                    icon = "mdi-car";
                    break;

                case TransportModeEnum.PublicTransport:
                    icon = "mdi-train";
                    break;

                case TransportModeEnum.Walk:
                    icon = "mdi-walk";
                    break;
            }

            view.FindViewById<FontTextView>(Resource.Id.transportModeIcon).DisplayIcon(icon);

            var titleView = view.FindViewById<FontTextView>(Resource.Id.titleFontTextView);
            var value = item.Duration.Texte ?? string.Empty;
            // The placeholder appears only when both the duration and the distance text are empty;
            // with only a distance, the title is just the bracketed distance, e.g. " (5 km)".
            if (string.IsNullOrEmpty(value) && string.IsNullOrEmpty(item.Distance?.Texte))
            {
                value = "Trajet non disponible";
            }

            var strBuilder = new IconStringBuilder(titleView);
            strBuilder.AppendText(value);
            if (!string.IsNullOrEmpty(item.Distance?.Texte))
            {
                // The distance uses the title's typeface at a size 2 dp smaller, converted to
                // pixels for this context, in the theme's light gray.
                strBuilder.AppendText(
                    $" ({item.Distance.Texte})",
                    titleView.Typeface,
                    titleView.TextSize - this.Context.PxFromDp(2),
                    new Color(ContextCompat.GetColor(this.Context, Resource.Color.theme_lightgray)));
            }

            titleView.SetText(strBuilder, TextView.BufferType.Spannable);
        }
    }
}
