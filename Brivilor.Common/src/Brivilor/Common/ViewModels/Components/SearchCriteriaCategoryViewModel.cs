/*
 * A searchable category picker. Initialize loads the full category list once through
 * CategoryHelper, hands it to the base list through SetSource, and can restore the category whose
 * id was stored under the "SearchActivity" preference. Each change of Input filters that cached
 * list by name and pushes the result through UpdateItemsWith. Picking an item writes its id back
 * to the same preference, so the choice is there again on the next Initialize.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Brivilor.Common.Helpers;
using Brivilor.Common.Models.Brivilor;
using Brivilor.Common.Services.GlobalApi;
using Brivilor.Core;
using Brivilor.Core.Extensions;
using Brivilor.Core.Models;
using Brivilor.Core.ViewModels.List;

namespace Brivilor.Common.ViewModels.Components
{
    public class SearchCriteriaCategoryViewModel : SelectableListOnInput<Categorie>
    {
        private readonly IRefitCategoriesService _categoriesService;

        /// <summary>
        /// The full, unfiltered list. It stays null until a load succeeds or ApplyCategories is
        /// called, and filtering always reads from it rather than from the displayed Items.
        /// </summary>
        private IEnumerable<Categorie>? _allCategories;
        public IEnumerable<Categorie>? AllCategories => _allCategories;

        /// <summary>
        /// When false, Initialize does not restore the stored category and RegisterUserSelection
        /// does not write one.
        /// </summary>
        public bool SetPreferences { get; set; } = true;

        public SearchCriteriaCategoryViewModel(IRefitCategoriesService categoriesService)
        {
            _categoriesService = categoriesService;
        }

        public async Task Initialize()
        {
            // The list is fetched only once. A failed fetch leaves it null, so the next Initialize
            // tries again.
            if (_allCategories == null)
            {
                await RetrieveCategories();
            }
            if (SetPreferences)
            {
                var pref = App.Current.PreferencesManager.GetValue<string>("SearchActivity", string.Empty);
                // The preference holds a Guid as text. An empty or unparsable value leaves the
                // current selection as it was.
                if (!string.IsNullOrEmpty(pref) && Guid.TryParse(pref, out Guid catId))
                {
                    // The lookup runs against the displayed Items. If no item has the stored id,
                    // SelectedItem becomes null.
                    SelectedItem = Items.FirstOrDefault(p => p.Model.Id == catId)?.Model;
                }
            }
        }

        /// <summary>
        /// Errors are logged and swallowed, which leaves _allCategories null and the list empty.
        /// </summary>
        private async Task RetrieveCategories()
        {
            try
            {
                var categories = await CategoryHelper.GetAllCategories();
                ApplyCategories(categories);
            }
            catch (Exception ex)
            {
                App.Current.LogError(ex, ex.Message);
            }
        }

        /// <summary>
        /// Replaces both the cache and the source, so a later Initialize does not fetch again.
        /// </summary>
        public void ApplyCategories(IEnumerable<Categorie> categories)
        {
            _allCategories = categories;
            SetSource(_allCategories);
        }

        protected override Task OnUpdateInput()
        {
            IEnumerable<Categorie>? items = null;

            // Empty input shows the whole list, or null if nothing is loaded yet.
            if (string.IsNullOrEmpty(Input))
            {
                items = _allCategories;
            }
            else if (_allCategories != null)
            {
                // Both sides are normalised the same way, so "Foot" becomes "foot" and matches
                // "Football club".
                var input = Input.RemoveDiacritics().ToLowerInvariant();
                items = _allCategories.Where(cat => cat.Name.RemoveDiacritics().ToLowerInvariant().Contains(input)).AsEnumerable();
            }

            UpdateItemsWith(items);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Items count as the same when their ids match, and two nulls also compare equal.
        /// </summary>
        protected override bool ItemComparer(Categorie? item1, Categorie? item2)
        {
            return item1?.Id == item2?.Id;
        }
        protected override void OnSelectedItem()
        {
            RegisterUserSelection();
        }

        /// <summary>
        /// Stores the selected id, or null when nothing is selected. Clearing happens only after
        /// storing, so the stored value is the selection from before the clear.
        /// </summary>
        public void RegisterUserSelection(bool clearSelection = false)
        {
            if (SetPreferences)
            {
                App.Current.PreferencesManager.SetValue("SearchActivity", SelectedItem?.Id.ToString());
            }

            if (clearSelection)
            {
                ClearSelection();
            }
        }
    }
}
