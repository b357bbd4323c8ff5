/*
 * Combines four child criteria view models (location, category, distance, features) into one
 * search-criteria screen and republishes their changes as a single CriteriasChanged event.
 * Initialize must run first: it awaits each child's Initialize in turn and only then subscribes to
 * their change events, so nothing is forwarded before initialization. A flag lets callers mute
 * automatic notifications, while RaiseCriteriasChanged still pushes one through.
 */
using Brivilor.Core.Bindable;
using Brivilor.Common.ViewModels.Components;
using Brivilor.Core.ViewModels.List;
using System;
using System.Threading.Tasks;
using Brivilor.Common.Models.Brivilor;

namespace Brivilor.Common.ViewModels.SearchCriteria
{
    public class SearchCriteriaViewModel : BaseViewModel
    {
        /// <summary>
        /// Guards against a second Initialize call while the first is still awaiting the children;
        /// such a call returns at once without waiting for the first one to finish.
        /// </summary>
        private bool _isInitializing;
        private bool _isInitialized;
        public bool IsInitialized 
        {
            get
            {
                return _isInitialized;
            }
            set
            {
                SetProperty(ref _isInitialized, value);
            }
        }



        public SearchCriteriaLocationViewModel LocationViewModel {get; protected set;}

        public SearchCriteriaCategoryViewModel CategoryViewModel { get; protected set; }

        public SearchCriteriaDistanceViewModel DistanceViewModel { get; protected set; }

        public SearchCriteriaFeaturesViewModel FeaturesViewModel { get; protected set; }
        

        /// <summary>
        /// When true, child changes are swallowed by OnCriteriasChanged; only
        /// RaiseCriteriasChanged, which passes force, still raises the event.
        /// </summary>
        public bool DisableCriteriaChangedNotifications { get; set; } = false;

        public SearchCriteriaViewModel(
            SearchCriteriaLocationViewModel locationViewModel,
            SearchCriteriaCategoryViewModel categoryViewModel,
            SearchCriteriaDistanceViewModel distanceViewModel,
            SearchCriteriaFeaturesViewModel featuresViewModel)
        {
           
            Title = "Critères de recherche";
            
            LocationViewModel = locationViewModel;
            CategoryViewModel = categoryViewModel;
            DistanceViewModel = distanceViewModel;
            FeaturesViewModel = featuresViewModel;
        }

        public async Task Initialize()
        {
            // If any child Initialize throws, the finally block clears _isInitializing but
            // IsInitialized stays false and no handlers are attached, so a later call starts over
            // from the location child.
            if (!IsInitialized && !_isInitializing)
            {
                _isInitializing = true;
                
                try
                {
                    await LocationViewModel.Initialize();
                    await CategoryViewModel.Initialize();
                    await DistanceViewModel.Initialize();
                    await FeaturesViewModel.Initialize();
                }
                finally
                {
                    _isInitializing = false;
                }

                // Handlers are attached after the flag is set and only inside this guarded block,
                // so each child event gets exactly one subscription however often Initialize is
                // called.
                IsInitialized = true;

                
                // Only location changes report fromLocation true; category, distance and features
                // changes all report false.
                LocationViewModel.SelectedItemChanged += (s, e) =>
                {
                    this.OnCriteriasChanged(fromLocation: true);
                };

                CategoryViewModel.SelectedItemChanged += (s, e) =>
                {
                    this.OnCriteriasChanged(fromLocation: false);
                };

                DistanceViewModel.FilterChanged += (s, e) =>
                {
                    this.OnCriteriasChanged(fromLocation: false);
                };

                FeaturesViewModel.SelectedItemIds.CollectionChanged += (s, e) =>
                {
                    this.OnCriteriasChanged(fromLocation: false);
                };
            }
        }

        public event EventHandler<CriteriaChangedEventArgs>? CriteriasChanged;
        protected virtual void OnCriteriasChanged(bool fromLocation, bool force = false)
        {
            if( !DisableCriteriaChangedNotifications || force)
            {
                CriteriasChanged?.Invoke(this, new CriteriaChangedEventArgs(fromLocation));
            }
        }
        public void RaiseCriteriasChanged(bool fromLocation)
        {
            this.OnCriteriasChanged(fromLocation, force: true);
        }
    }

    public class CriteriaChangedEventArgs : EventArgs
    {
        public bool FromLocation { get; set; }
        public CriteriaChangedEventArgs(bool fromLocation)
        {
            FromLocation = fromLocation;
        }
    }
  
}
