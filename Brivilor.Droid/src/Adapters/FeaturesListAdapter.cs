/*
 * Builds and binds the advanced search filter grid for SearchFiltersAdvancedFragment. It lists a
 * header with feature items for each feature type, then a header with seven day items, then a
 * header with one hours item. Each entry's type picks its layout and column span. ItemSelected
 * updates the fragment view model's feature selection or schedule day and redraws every row. Items
 * stays null until Rebuild runs, so ItemCount is 0 before then.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AndroidX.RecyclerView.Widget;
using Android.Views;
using Brivilor.Droid.Activities;
using Brivilor.Droid.Core.UI.Controls;
using Brivilor.Core.Comparers;
using Brivilor.Common.Models.Brivilor;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Widget;
using Brivilor.Core.Models;
using Brivilor.Droid.Core.Extensions;
using Brivilor.Droid.Core.UI.Extensions;

namespace Brivilor.Droid.Adapters
{
    public class FeaturesListAdapter : RecyclerView.Adapter, IGridFlowLayoutSpanAdapter
    {
        /// <summary>
        /// These values are compared with a feature type's Value: types with "4" are left out of
        /// the list, and features whose type is "7" take a full row.
        /// </summary>
        private static string[] IgnoredFeatureTypeValues = { "4" };
        private static string[] FullRowFeatureTypeValues = { "7" };

        public SearchFiltersAdvancedFragment Fragment { get; }

        public int NbColumns { get; set; }
        public List<FeatureListItem> Items { get; private set; }
        public override int ItemCount => Items?.Count ?? 0;

        public FeaturesListAdapter(SearchFiltersAdvancedFragment fragment, int nbColumns)
        {
            Fragment = fragment;
            NbColumns = nbColumns;
        }
        
        public FeatureListItem GetItem(int position)
        {
            return Items[position];
        }

        /// <summary>
        /// The view type is the entry's ItemType as a number, which lets OnCreateViewHolder pick a
        /// layout from the kind of entry.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            return (int)GetItem(position).ItemType;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // Default and Days share features_item, headers and hours have their own layouts, and
            // any other type falls back to features_item. Every holder receives this adapter.
            var viewId = Resource.Layout.features_item;
            if (viewType == (int)FeatureListItemType.Header)
            {
                viewId = Resource.Layout.features_header_item;
            }
            else if (viewType == (int)FeatureListItemType.Days)
            {
                viewId = Resource.Layout.features_item;
            }
            else if (viewType == (int)FeatureListItemType.Hours)
            {
                viewId = Resource.Layout.features_hours_item;
            }

            var layout = LayoutInflater.From(parent.Context).Inflate(viewId, parent, false);
            return new FeatureViewHolder(this, layout);
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            if (holder is FeatureViewHolder h)
            {
                h.BindView(GetItem(position), position);
            }
        }

        public void Rebuild()
        {
            var items = new List<FeatureListItem>();

            // Feature types, and the features inside each type, are ordered by Value with
            // AlphanumComparatorFast. Whether multiselection is allowed is decided once per type
            // and copied to the header and to each feature item.
            foreach (var fe in Fragment.ViewModel.FeatureTypes.Where(p => !IgnoredFeatureTypeValues.Contains(p.Value)).OrderBy(p => p.Value, new AlphanumComparatorFast()).ToArray())
            {
                var feas = fe.Features.OrderBy(p => p.Value, new AlphanumComparatorFast()).ToArray();
                var allowMultiSelect = Fragment.ViewModel.IsMultiselectionAllowed(fe);
                items.Add(new FeatureListHeader()
                {
                    FeatureType = fe,
                    AllowMultiselection = allowMultiSelect,
                    Title = fe.DisplayText,
                    Features = feas,
                    ChildItemType = FeatureListItemType.Default
                });
                items.AddRange(feas.Select(p => new FeatureListFeatureItem()
                {
                    Feature = p,
                    Title = p.DisplayText,
                    AllowMultiselection = allowMultiSelect
                }));
            }

            // Fixed sections follow the feature types: days numbered 1 to 7, then a single hours
            // entry under its own header.
            items.Add(new FeatureListHeader()
            {
                Title = "Jours du cours",
                ChildItemType = FeatureListItemType.Days
            });
            items.AddRange(Enumerable.Range(1, 7).Select(p => new FeatureListDayItem()
            {
                Day = p
            }));

            items.Add(new FeatureListHeader()
            {
                Title = "Horaires du cours",
                ChildItemType = FeatureListItemType.Hours
            });
            items.Add(new FeatureListItem()
            {
                ItemType = FeatureListItemType.Hours
            });

            Items = items;
            NotifyDataSetChanged();
        }

        public int GetSpanSize(int position)
        {
            // The full-row feature check runs first. Otherwise Default and Days entries take one
            // column, while headers and the hours entry span NbColumns.
            if (GetItem(position) is FeatureListFeatureItem f && FullRowFeatureTypeValues.Contains(f.Feature.FeaturesType.Value))
            {
                return NbColumns; //forcing CheckBox und Switch in a new line
            }

            int itemType = GetItemViewType(position);
            if (itemType == (int) FeatureListItemType.Default || itemType == (int) FeatureListItemType.Days)
            {
                return 1;
            }

            return NbColumns;
        }

        /// <summary>
        /// Only Default and Days entries react to a click; headers and hours do nothing here.
        /// </summary>
        public void ItemSelected(int position)
        {
            var item = GetItem(position);
            if (item.ItemType == FeatureListItemType.Default)
            {
                if (item is FeatureListFeatureItem i)
                {
                    var selected = Fragment.ViewModel.SelectedItemIds.Contains(i.Feature.Id);
                    // With multiselection, a click toggles the feature. Without it, a click on an
                    // unselected feature selects it, and a click on an already selected one leaves
                    // it selected. The grid is redrawn in either case.
                    if (i.AllowMultiselection || !selected)
                    {
                        if (!selected)
                        {
                            Fragment.ViewModel.SelectItem(i.Feature);
                        }
                        else
                        {
                            Fragment.ViewModel.DeselectItem(i.Feature);
                        }
                    }

                    NotifyDataSetChanged();
                }

                return;
            }

            if (item.ItemType == FeatureListItemType.Days)
            {
                if (item is FeatureListDayItem i)
                {
                    // The clicked day number (1 to 7) becomes ScheduleDay, so clicking the current
                    // day again keeps it. The full redraw updates every day cell.
                    Fragment.ViewModel.ScheduleDay = i.Day;
                    NotifyDataSetChanged();
                }
            }
        }
    }
}
