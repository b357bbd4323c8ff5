/*
 * Keeps the feature types, loaded once through FeaturesHelper, and the set of selected feature ids
 * that the search filters use. SelectItem adds an id, but for types that allow only one choice it
 * first removes every id of that type, so such a type keeps at most one selection. DeselectItem
 * removes a single id, and ClearSelection removes all ids of one type. The three schedule
 * properties are plain settable values that these methods do not read.
 */
using Brivilor.Core;
using Brivilor.Core.Bindable;
using Brivilor.Core.Extensions;
using Brivilor.Core.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Brivilor.Common.Helpers;
using Brivilor.Common.Models.Brivilor;
using Brivilor.Common.Services.GlobalApi;

namespace Brivilor.Common.ViewModels.Components
{
    public class SearchCriteriaFeaturesViewModel : BaseViewModel
    {
        private IRefitFeaturesService _featuresService;

        public int? ScheduleDay { get; set; }
        public int? ScheduleStartTime { get; set; }
        public int? ScheduleEndTime { get; set; }

        public RangeObservableCollection<FeaturesType> FeatureTypes { get; private set; } = new RangeObservableCollection<FeaturesType>();
        public RangeObservableCollection<Guid> SelectedItemIds { get; private set; } = new RangeObservableCollection<Guid>();

        public SearchCriteriaFeaturesViewModel(IRefitFeaturesService featuresService)
        {
            _featuresService = featuresService;
        }

        public async Task Initialize()
        {
            try
            {
                // Loads only while the list is empty. A failure is logged and leaves it empty, so
                // the next call retries.
                if (FeatureTypes.Count == 0)
                {
                    var listFeatures = await FeaturesHelper.GetAllFeatures();
                    FeatureTypes.SetItems(listFeatures);
                }
            }
            catch (Exception ex)
            {
                App.Current.LogError(ex);
            }
        }
        public void SelectItem(Feature feature)
        {
            var type = feature?.FeaturesType;
            // A null feature, or a feature with no type, is ignored.
            if (type is null)
            {
                return;
            }

            // A feature that is already selected is a no-op, which keeps the collection free of
            // duplicates.
            if (SelectedItemIds.Contains(feature.Id))
            {
                return;
            }

            // Notifications are off only while the same-type ids are removed, so observers are not
            // told about that removal on its own. They are back on before the new id is added.
            SelectedItemIds.SuppressNotification = true;
            if (!IsMultiselectionAllowed(type))
            {
                // Example: a single-choice type with features A, B and C, where A is selected.
                // Choosing B removes A, B and C, then adds B.
                var featureIdsToRemove = type.Features.Select(p => p.Id).ToArray();
                SelectedItemIds.RemoveRange(featureIdsToRemove);
            }
            SelectedItemIds.SuppressNotification = false;
            SelectedItemIds.AddRange(new[] { feature.Id });
        }

        public void DeselectItem(Feature feature)
        {
            if (feature is null)
            {
                return;
            }
            SelectedItemIds.Remove(feature.Id);
        }

        public bool IsMultiselectionAllowed(FeaturesType featureType)
        {
            // Only types whose Value is "1" or "5" allow several picks. A null type gives false.
            return featureType?.Value == "1" || featureType?.Value == "5";
        }

        public void ClearSelection(FeaturesType elmt)
        {
            // Removes the ids of every feature of the given type and leaves selections of other
            // types untouched.
            var featureIdsToRemove = elmt?.Features?.Select(p => p.Id).ToArray();
            SelectedItemIds.RemoveRange(featureIdsToRemove);
        }
    }
}
