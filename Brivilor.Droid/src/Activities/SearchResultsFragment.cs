/*
 * Hosts the search screen: a search box with location suggestions, a criteria badge, a result
 * count, and either a list or a map child fragment. CreateViewModel subscribes to criteria and
 * geolocation events. RetrieveViews then wires the views, shows the list, initializes the view
 * model in the background and runs the first search. Changes to the result collection refresh the
 * count label. The shared _reloadOnShow flag defers a new search until the view is shown again. It
 * is set when favorites change while hidden or when the network returns while hidden.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using Android.Content;
using Android.Views;
using Android.Widget;
using Microsoft.Extensions.DependencyInjection;
using Brivilor.Common.Services;
using Brivilor.Common.ViewModels;
using Brivilor.Common.ViewModels.Components;
using Brivilor.Droid.Adapters;
using Brivilor.Droid.Core.Activities;
using Brivilor.Droid.Core.Binders;
using Brivilor.Droid.Core.Extensions.UI;
using Brivilor.Droid.Core.UI;
using Brivilor.Droid.Core.UI.Controls;
using Brivilor.Droid.Core.UI.Extensions;
using Brivilor.Droid.Notifications;
using Brivilor.Core.Helpers;
using Brivilor.Core.ViewModels.List;
using Brivilor.Droid.Core.Extensions;
using Fragment = AndroidX.Fragment.App.Fragment;

namespace Brivilor.Droid.Activities
{
    public class SearchResultsFragment : FragmentBase, IFragmentContainer
    {
        public IList<Fragment> Fragments { get; } = new List<Fragment>();

        public int ResourceIdFragmentContainer => Resource.Id.flFragmentsContainer;
        public Fragment CurrentFragment { get; set; }

        protected override int ResourceLayoutId => Resource.Layout.frag_search_results;

        public SearchResultViewModel ViewModel { get; private set; }
        /// <summary>
        /// Null until CreateViewModel has run; after that the criteria chain is dereferenced
        /// without further null checks.
        /// </summary>
        public SearchCriteriaLocationViewModel LocationViewModel => ViewModel?.CriteriaViewModel.LocationViewModel;

        public LocationResultsAdapter LocationAdapter { get; private set; }

        /// <summary>
        /// These subscriptions let a criteria change refresh the badge, and let a refused
        /// geolocation request clear the search box.
        /// </summary>
        protected override void CreateViewModel()
        {
            ViewModel = BrivilorDroidApp.Current.CreateViewModel<SearchResultViewModel>();

            ViewModel.CriteriaViewModel.CriteriasChanged += OnFilterCriteriasChanged;
            ViewModel.CriteriaViewModel.LocationViewModel.RequestGeolocationRejected += OnRequestGeolocationRejected;
        }

        /// <summary>
        /// Consumed and reset in OnViewDidAppeared. It is set by OnFavoritesChanged and by
        /// OnNetworkStatusChanged when the view is not visible.
        /// </summary>
        private bool _reloadOnShow;

        private FontEditText _txbSearch;
        private ListView _locationListView;

        private FontButton _btnShowList;
        private FontButton _btnShowMap;
        private FontTextView _lblNbResults;

        private FontTextView _lblCriteriaBadge;
        private FontButton _btnAdvancedFilters;

        protected override void RetrieveViews(View rootView)
        {
            LocationAdapter = new LocationResultsAdapter(Activity, LocationViewModel);

            rootView.Clickable = true;
            // Tapping outside the controls closes the keyboard and clears focus. The FocusChange
            // handler then hides the suggestion list.
            rootView.Click += (s, e) =>
            {
                this.CloseKeyboard();
                if (_txbSearch.HasFocus)
                {
                    _txbSearch.ClearFocus();
                }
            };

            _txbSearch = rootView.FindViewById<FontEditText>(Resource.Id.txb_search);
            _txbSearch.FocusChange += (s, e) =>
            {
                // The suggestion list is visible only while the search box has focus.
                _locationListView?.Fade(e.HasFocus);
            };

            _locationListView = rootView.FindViewById<ListView>(Resource.Id.lv_locations);
            _locationListView.Adapter = LocationAdapter;

            // The list starts hidden, without animation, unless the box already has focus.
            if (!_txbSearch.HasFocus)
            {
                _locationListView?.FadeOut(null, false);
            }

            _locationListView.ItemClick += OnLocationItemClicked;
            
            _btnAdvancedFilters = rootView.FindViewById<FontButton>(Resource.Id.btn_filters);
            _btnAdvancedFilters.Click += (s, e) =>
            {
                ShowFilters();
            };

            _btnShowList = rootView.FindViewById<FontButton>(Resource.Id.btn_show_list);
            _btnShowList.Click += (s, e) =>
            {
                ShowList(animated: true);
            };

            _btnShowMap = rootView.FindViewById<FontButton>(Resource.Id.btn_show_map);
            _btnShowMap.Click += (s, e) =>
            {
                ShowMap(animated: true);
            };

            _lblNbResults = rootView.FindViewById<FontTextView>(Resource.Id.lbl_nb_results);

            _lblCriteriaBadge = rootView.FindViewById<FontTextView>(Resource.Id.lbl_criteria_badge);

            // The list fragment is the initial child, shown without animation.
            ShowList(animated: false);

			// The handler is subscribed before any search starts so the first results update the
			// label. Until then the label shows a loading placeholder.
			ViewModel.List.Items.CollectionChanged += OnItemsCollectionChanged;
            _lblNbResults.Text = "Chargement...";

			UpdateCriteriaBadge(false);

			// The steps run in order: initialize the view model, fill the suggestion adapter from
			// its results, refresh the badge and rebind on the UI thread, then run the search.
			TaskHelper.RunInBackground(async () =>
            {
                await ViewModel.Initialize();

                LocationAdapter.RebuildFromResults();

                this.InvokeOnMainThread(() =>
                {
					UpdateCriteriaBadge();

					this.ReBindModel();
				});

                await ViewModel.ExecuteSearch();
			});

            NotificationHelper.RegisterNotifications(Context);
        }

        private void OnLocationItemClicked(object sender, AdapterView.ItemClickEventArgs e)
        {
            e.View.Selected = true;

            // Entries with no value or model are ignored.
            var result = LocationAdapter[e.Position].Value?.Model;

            if (result == null) return;

            LocationViewModel.SelectedItem = result;
            _txbSearch.Text = result.Result?.StructuredResult;

            // Clearing focus also hides the suggestion list through the FocusChange handler.
            this.CloseKeyboard();
            _txbSearch.ClearFocus();
        }

        /// <summary>
        /// One two-way link between the search box and the location Input.
        /// </summary>
        protected override IEnumerable<IAndroidFieldBinder> PrepareBindings()
        {
            return new []
            {
                LocationViewModel.TextFieldBinder(_txbSearch, m => m.Input),
                
            };
        }

        /// <summary>
        /// On a return to the screen, favorites events are no longer needed, because they are only
        /// watched while hidden. A pending reload runs once, and the flag is cleared in every case.
        /// </summary>
        public override void OnViewDidAppeared()
        {
            if (HasAppeared)
            {
                var favoritesService = BrivilorDroidApp.Current.ServiceProvider.GetRequiredService<FavoritesService>();
                favoritesService.FavoritesChanged -= OnFavoritesChanged;
            }

            base.OnViewDidAppeared();

            if (_reloadOnShow)
            {
                TaskHelper.RunInBackground(async () =>
                {
                    await ViewModel.ExecuteSearch();
                });
            }

            _reloadOnShow = false;
        }

        public override void OnViewDidDisappeared()
        {
            // The handler is added on each disappearance and removed on the next appearance, so it
            // is not registered twice.
            var favoritesService = BrivilorDroidApp.Current.ServiceProvider.GetRequiredService<FavoritesService>();
            favoritesService.FavoritesChanged += OnFavoritesChanged;

            base.OnViewDidDisappeared();
        }

        private void UpdateButtons()
        {
            // Each button is hidden while its own fragment is shown; with no current fragment,
            // both are visible.
            _btnShowList.Visibility = CurrentFragment?.GetType() == typeof(SearchResultsListFragment) ? ViewStates.Gone : ViewStates.Visible;
            _btnShowMap.Visibility = CurrentFragment?.GetType() == typeof(SearchResultsMapFragment) ? ViewStates.Gone : ViewStates.Visible;
        }

        public void ShowList(bool animated)
        {
            this.ShowFragment<SearchResultsListFragment>(animated: animated, initializeFragment: f =>
            {
                // Only the list fragment is given true for its invitation flag.
                f.InitializeFrom(ViewModel.List, true);
            });
        }

        public void ShowMap(bool animated)
        {
            this.ShowFragment<SearchResultsMapFragment>(animated: animated, initializeFragment: f =>
            {
                f.InitializeFrom(ViewModel.List);
            });
        }

        public void ShowFilters()
        {
            var intent = new Intent(Activity, typeof(SearchFiltersActivity));
            StartActivity(intent);
        }

        private void OnFavoritesChanged(object sender, System.EventArgs e)
        {
            _reloadOnShow = true;
        }

        private void UpdateCriteriaBadge(bool animated = true)
        {
            // Example: 2 selected features, ScheduleDay 3, ScheduleStartTime 0 and ScheduleEndTime
            // 600 give 2 + 1 + 1 = 4. Start and end times together add at most one. A count of 0
            // hides the badge.
            var nbCriterias = ViewModel.CriteriaViewModel.FeaturesViewModel.SelectedItemIds.Count;
            if (ViewModel.CriteriaViewModel.FeaturesViewModel.ScheduleDay > 0)
                nbCriterias++;
            if (ViewModel.CriteriaViewModel.FeaturesViewModel.ScheduleStartTime > 0 || ViewModel.CriteriaViewModel.FeaturesViewModel.ScheduleEndTime > 0)
                nbCriterias++;

            _lblCriteriaBadge.Text = nbCriterias.ToString();
            _lblCriteriaBadge.Visibility = nbCriterias > 0 ? ViewStates.Visible : ViewStates.Gone;
        }

		private void OnItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			this.InvokeOnMainThread(() =>
            {
                // Changes made while loading are skipped. With a count of null the label reads "0
                // résultat", with 1 it reads "1 résultat", and with 5 it reads "5 résultats". The
                // box is also synced with the view model's Input.
                if (!ViewModel.List.IsLoading)
                {
                    _lblNbResults.Text = $"{ViewModel.List.ItemsCount.GetValueOrDefault()} résultat{(ViewModel.List.ItemsCount > 1 ? "s" : string.Empty)}";

                    _txbSearch.Text = ViewModel.CriteriaViewModel.LocationViewModel.Input;
                }
            });
		}

		private void OnFilterCriteriasChanged(object sender, System.EventArgs e)
		{
			UpdateCriteriaBadge();
		}

        public void OnFragmentChanged()
        {
            UpdateButtons();
		}

        private void OnRequestGeolocationRejected(object sender, System.EventArgs e)
        {
            // Clears the selection and input in both the view model and the box, so no stale
            // location stays selected.
            Activity.ShowErrorPopup("Merci d'autoriser la géolocalisation dans les préférences Android");
            LocationViewModel.SelectedItem = null;
            LocationViewModel.Input = null;
            _txbSearch.Text = string.Empty;
        }

        protected override void OnNetworkStatusChanged()
        {
            base.OnNetworkStatusChanged();

            // A search runs only when the app is online, the view exists and the view model asks
            // for a reload. If the view is hidden, the search waits for OnViewDidAppeared.
            if (Brivilor.Core.App.Current.IsOnline && View != null)
            {
                if (ViewModel.ShouldReload)
                {
                    if (IsViewVisible)
                    {
                        TaskHelper.RunInBackground(async () =>
                        {
                            await ViewModel.ExecuteSearch();
                        });
                    }
                    else
                    {
                        _reloadOnShow = true;
                    }
                }
            }
        }
    }
}
