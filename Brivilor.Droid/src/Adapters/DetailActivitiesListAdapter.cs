/*
 * Lays out a partner's categories for PlaceDetailActivitiesFragment in a RecyclerView grid whose
 * column widths come from GetSpanSize. Rebuild reads category groups from the fragment's view
 * model and flattens them into Items. When there is more than one group, pairs of groups are
 * placed side by side. Rebuild does not notify the adapter itself. The view holder draws each cell
 * as a name with a round icon, in bold for top-level categories, or as an empty placeholder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AndroidX.RecyclerView.Widget;
using Android.Runtime;
using Android.Views;
using Brivilor.Droid.Activities;
using Android.Widget;
using Brivilor.Core.Models;
using Brivilor.Common.Models;
using Brivilor.Droid.Core.IconFonts;
using Brivilor.Droid.Core.UI.Controls;
using Brivilor.Common.Models.Brivilor;
using Brivilor.Droid.Core.Extensions;
using Brivilor.Droid.Core.UI.Extensions;
using Brivilor.Droid.Core.Theme;
using Android.Graphics;

namespace Brivilor.Droid.Adapters
{
    public class DetailActivitiesListAdapter : RecyclerView.Adapter, IGridFlowLayoutSpanAdapter
    {
        public PlaceDetailActivitiesFragment Fragment { get; }

        public int NbColumns { get; set; }
        public bool UseMultiColumns { get; private set; }

        public List<DetailActivitiesItem> Items { get; private set; }
        public override int ItemCount => Items?.Count ?? 0;

        public DetailActivitiesListAdapter(PlaceDetailActivitiesFragment fragment, int nbColumns)
        {
            this.Fragment = fragment;
            this.NbColumns = nbColumns;
        }
        
        public void Rebuild()
        {
            // Each group lists its parent category first, followed by its children, so the parent
            // heads its column.
            var groups = Fragment.EntitieViewModel.GetPartenaireCategories()
                .Select(p =>
                {
                    var categories = p.Value.ToList();
                    categories.Insert(0, p.Key);
                    return new
                    {
                        Parent = p.Key,
                        Categories = categories
                    };
                })
                .ToList();

            var items = new List<DetailActivitiesItem>();
            // Groups are taken in pairs (0 and 1, then 2 and 3, and so on). The right group is
            // null when an odd group is last.
            for (var i = 0; i < groups.Count; i += 2)
            {
                var left = groups[i];
                var right = groups.Count > i + 1 ? groups[i + 1] : null;
                var rowCount = Math.Max(left?.Categories?.Count ?? 0, right?.Categories?.Count ?? 0);

                // Rows alternate left and right cells, and the shorter column is padded with null
                // items that render blank. Group A with 3 entries and group B with 2 give A0, B0,
                // A1, B1, A2, null.
                for (var row = 0; row < rowCount; row++)
                {
                    var leftItem = left != null && left.Categories?.Count > row ? left.Categories[row] : null;
                    var rightItem = right != null && right.Categories?.Count > row ? right.Categories[row] : null;

                    // SpaceTop is true for every pair after the first (i > 1). BindView uses it to
                    // add space above parent rows.
                    items.Add(new DetailActivitiesItem()
                    {
                        Item = leftItem,
                        SpaceTop = i > 1
                    });
                    // With a single group, only left cells are added, one per row.
                    if (groups.Count > 1)
                    {
                        items.Add(new DetailActivitiesItem()
                        {
                            Item = rightItem,
                            SpaceTop = i > 1
                        });
                    }
                }
            }

            // With one group, each cell spans the full row; otherwise each takes one column.
            UseMultiColumns = groups.Count > 1;
            Items = items;
        }

        public DetailActivitiesItem GetItem(int position)
        {
            return Items[position];
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var layout = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.detail_activities_item, parent, false);
            return new DetailActivitiesItemViewHolder(layout);
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            if (holder is DetailActivitiesItemViewHolder h)
            {
                h.BindView(GetItem(position), position);
            }
        }
        
        /// <summary>
        /// NbColumns makes a cell fill the whole row in single-group mode; otherwise each cell
        /// takes one column.
        /// </summary>
        public int GetSpanSize(int position)
        {
            if(!UseMultiColumns)
            {
                return NbColumns;
            }

            return 1;
        }
    }

    public class DetailActivitiesItemViewHolder : RecyclerView.ViewHolder
    {
        public DetailActivitiesItemViewHolder(View itemView) : base(itemView)
        {
        }

        public DetailActivitiesItemViewHolder(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public void BindView(DetailActivitiesItem item, int position)
        {
            var view = this.ItemView;
            // Top-level categories have NodeLevel 1. A null placeholder counts as a child here.
            var isParent = item.Item?.NodeLevel == 1;

            var txt = view.FindViewById<FontTextView>(Resource.Id.name);
            txt.Text = item.Item?.Name ?? string.Empty;
            txt.SetTypeface(Brivilor.Droid.Core.UI.Extensions.UIExtensions.GetDefaultFont(isParent), isParent ? TypefaceStyle.Bold : TypefaceStyle.Normal);

            var img = view.FindViewById<ImageView>(Resource.Id.icon);
            // Placeholders hide the icon entirely, so the cell takes no icon space.
            img.Visibility = item.Item == null ? ViewStates.Gone : ViewStates.Visible;

            if (item.Item != null)
            {
                // The icon is the category's pin glyph drawn on a circle in the category colour,
                // with a white stroke of width 2 and radius 32.
                var iconInfo = new IconInfo()
                {
                    FontIconClass = item.Item.Pins.FontIconClass
                };

                var imgStrokeColor = Resource.Color.white;
                var imgBackColor = AppTheme.GetCatIconColor(item.Item.Class);
                var imgRadius = 32;

                img.SetImageBitmap(iconInfo.CreateRoundImage(view.Context, imgBackColor, 2, imgStrokeColor, imgRadius));
            }

            // Left padding is 20 dp for children and 0 for parents, and right padding is 10 dp.
            // Top padding is three times the bottom padding for a parent in a later pair, and 0
            // otherwise.
            var horMargin = (int)Math.Floor(view.Context.PxFromDp(10));
            var vertMargin = !isParent ? (int)Math.Floor(view.Context.PxFromDp(20)) : 0;
            
            view.SetPadding(vertMargin, view.PaddingBottom * (isParent && item.SpaceTop ? 3 : 0), horMargin, view.PaddingBottom);
        }
    }

    /// <summary>
    /// One grid cell: a category, or null for a blank filler, plus whether a parent in it gets
    /// extra top space.
    /// </summary>
    public class DetailActivitiesItem
    {
        public Categorie Item { get; set; }
        public bool SpaceTop { get; set; }
    }
}
