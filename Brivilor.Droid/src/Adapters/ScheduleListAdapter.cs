/*
 * Turns a view model's partner categories and a list of schedule groups into one flat list of rows
 * for a RecyclerView. Each category row is followed either by one row per matching schedule group
 * or by a single Empty row. A row's view type is its ItemType number, which picks the layout in
 * OnCreateViewHolder, and binding is handed to ScheduleListItemViewHolder together with the click
 * callback and a selected flag. Rebuild swaps in the whole list at once, clears the selection and
 * refreshes every row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Microsoft.Extensions.DependencyInjection;
using Brivilor.Common.Models.Brivilor;
using Brivilor.Common.ViewModels.Detail;
using Brivilor.Core.Services;

namespace Brivilor.Droid.Adapters
{
    public class ScheduleListAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// Compared with the row position while binding; null means no row is selected.
        /// </summary>
        public int? SelectedRowIndex { get; set; }
        public List<ScheduleListItem> Items { get; private set; }
        /// <summary>
        /// Items stays null until the first Rebuild, so the count is 0 and no rows are requested.
        /// </summary>
        public override int ItemCount => Items?.Count ?? 0;
        public ITranslationService TranslationService { get; }
        public Action<ScheduleListItem> OnItemClick { get; }

        /// <summary>
        /// The translation service is resolved from the app's service provider, and
        /// GetRequiredService throws if it is not registered.
        /// </summary>
        public ScheduleListAdapter(Action<ScheduleListItem> onItemClick) =>
            (TranslationService, OnItemClick) = (BrivilorDroidApp.Current.ServiceProvider.GetRequiredService<ITranslationService>(), onItemClick); 
        /// <summary>
        /// For each category in the flattened category lists, it collects the ids of partner
        /// activities that list that category, then the groups whose IdActivities is among them.
        /// For example, if category A covers activities 3 and 5 and the list holds groups for 5 and
        /// 7, the rows are A followed by group 5. A group whose activity has several categories
        /// appears under each of them.
        /// </summary>
        public void Rebuild(EntitieViewModel viewModel, List<SchedulesGroup> list)
        {
            var activities = viewModel.Partenaire.Activities;
            var cats = (from p in viewModel.GetPartenaireCategories().SelectMany(p => p.Value)
                        let catActivies = activities.Where(c => c.Categories.Any(x => x.Id == p.Id)).Select(x => x.Id).ToList()
                        let schedules = list?.Where(x => catActivies.Contains(x.IdActivities)).ToArray()
                        select new { Categorie = p, Schedules = schedules }).ToList();
            var items = new List<ScheduleListItem>();
            foreach (var cat in cats)
            {
                items.Add(new ScheduleCategoryListItem { Category = cat.Categorie });
                // A null list leaves Schedules null, so every category then gets an Empty row.
                if (cat?.Schedules?.Any() != true) { items.Add(new ScheduleListItem { ItemType = ScheduleListItemType.Empty }); continue; }
                items.AddRange(from p in cat.Schedules select new ScheduleGroupListItem { ScheduleGroup = p, Category = cat.Categorie });
            }

            Items = items;
            // Old row indexes no longer match the new list, so the selection is dropped.
            SelectedRowIndex = null;
            NotifyDataSetChanged();
        }

        public ScheduleListItem GetItem(int position) => Items[position];
        /// <summary>
        /// The view type is the numeric value of ScheduleListItemType. OnCreateViewHolder switches
        /// on those values.
        /// </summary>
        public override int GetItemViewType(int position) => (int)GetItem(position).ItemType;

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var resourceId = Resource.Layout.SimpleTextBubbleItemWithIconRow;
            // Schedule and Empty rows have their own layouts. Category rows, and any other value,
            // fall through to the icon bubble layout.
            switch (viewType)
            {
                case (int)ScheduleListItemType.Schedule:
                    resourceId = Resource.Layout.ScheduleListSchedules;
                    break;
                case (int)ScheduleListItemType.Empty:
                    resourceId = Resource.Layout.ScheduleListSchedulesEmpty;
                    break;
            }

            return new ScheduleListItemViewHolder(LayoutInflater.From(parent.Context).Inflate(resourceId, parent, false), TranslationService);
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            if (holder is ScheduleListItemViewHolder listItemHolder)
                listItemHolder.BindView(GetItem(position), position, SelectedRowIndex == position, OnItemClick);
        }
    }
}
