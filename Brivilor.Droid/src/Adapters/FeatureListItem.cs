/*
 * Row models for a feature list: a base carrying the row kind and a title, plus header, feature
 * and day subclasses whose constructors fix that kind, so a binder can switch on ItemType and cast
 * the row to the matching subclass.
 */
using System.Collections.Generic;
using Brivilor.Common.Models.Brivilor;
using Android.Views;
using AndroidX.RecyclerView.Widget;

namespace Brivilor.Droid.Adapters
{
    public class FeatureListItem
    {
        public FeatureListItemType ItemType { get; set; }
        public string Title { get; set; }
    }

    public class FeatureListHeader
        : FeatureListItem
    {
        public FeaturesType FeatureType { get; set; }
        public bool AllowMultiselection { get; set; }
        /// <summary>
        /// The kind of the rows grouped under this header; the binder uses it to decide what counts
        /// as a selection and what the clear button resets.
        /// </summary>
        public FeatureListItemType ChildItemType { get; set; }
        public IEnumerable<Feature> Features { get; set; }

        public FeatureListHeader()
        {
            this.ItemType = FeatureListItemType.Header;
        }
    }

    public class FeatureListFeatureItem
        : FeatureListItem
    {
        public Feature Feature { get; set; }
        public bool AllowMultiselection { get; set; }

        public FeatureListFeatureItem()
        {
            this.ItemType = FeatureListItemType.Default;
        }
    }

    public class FeatureListDayItem
        : FeatureListItem
    {
        public int Day { get; set; }
        public bool AllowMultiselection { get; set; }

        public FeatureListDayItem()
        {
            this.ItemType = FeatureListItemType.Days;
        }
    }
}
