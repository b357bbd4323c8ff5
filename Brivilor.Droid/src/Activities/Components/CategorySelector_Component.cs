using Android.Widget;
using Brivilor.Common.Models.Brivilor;
using Brivilor.Common.ViewModels.Components;
using Brivilor.Core.ViewModels.List;
using Brivilor.Droid.Adapters;
using Brivilor.Droid.Core;
using Brivilor.Droid.Core.Activities.Components;

namespace Brivilor.Droid.Activities.Components
{
    /// <summary>
    /// Category picker: the typed text filters the categories listed below the input.
    /// </summary>
    public class CategorySelector_Component : SelectableListOnInput_Component<Categorie>
    {
        protected override int ResourceIdInput => Resource.Id.txb_category_search;

        protected override int ResourceIdListView => Resource.Id.lv_categories;

        public CategorySelector_Component(SearchCriteriaCategoryViewModel viewModel) : base(viewModel) { }

        /// <summary>
        /// Runs inside the base constructor, before the fragment's views exist, so the adapter
        /// takes the current activity as its context.
        /// </summary>
        protected override BaseAdapter<SelectableItem<Categorie>> CreateAdapter()
        {
            return new CategoriesAdapter(DroidApp.Current.Activity, Resource.Layout.places_filters_item, ViewModel.Items);
        }

        /// <summary>
        /// Shows the picked category's name in the input and its check mark in the list.
        /// </summary>
        public void UpdateFromSelection()
        {
            InputField.Text = ViewModel.SelectedItem?.Name ?? string.Empty;
            Adapter.NotifyDataSetChanged();
        }
    }
}
