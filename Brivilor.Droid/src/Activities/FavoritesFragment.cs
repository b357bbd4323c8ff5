/*
 * Shows the user's favorite places through an embedded search-results list fragment driven by a
 * favorites search view model. CreateViewModel builds the view model and subscribes to the
 * favorites service, whose change event only marks the list stale; the next OnViewDidAppeared then
 * reruns the search. RetrieveViews embeds the list, subscribes to the result collection, and
 * starts initialization followed by the first search in the background. Collection changes update
 * the count label and the empty-state panel on the main thread, with the count held back while the
 * list is still loading.
 */
using Android.Views;
using Android.Widget;
using Brivilor.Common.ViewModels;
using Brivilor.Core.Helpers;
using Brivilor.Droid.Core.Activities;
using Brivilor.Droid.Core.Extensions;
using Brivilor.Droid.Core.Helpers;
using Brivilor.Droid.Core.UI;
using Brivilor.Droid.Core.UI.Controls;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using AndroidX.Core;
using AndroidX.Fragment.App;
using Microsoft.Extensions.DependencyInjection;
using Brivilor.Common.Services;
using AndroidX.Core.Content;
using Android.Graphics;

namespace Brivilor.Droid.Activities
{
    public class FavoritesFragment : FragmentBase, IFragmentContainer
    {
        // Private properties
        private bool _reloadOnShow;

        private FontTextView _lblNbResults;

        private View _noResultsView;

        // Properties
        public int ResourceIdFragmentContainer => Resource.Id.clubsContainer;
        public Fragment CurrentFragment { get; set; }
        public IList<Fragment> Fragments { get; } = new List<Fragment>();
        protected override int ResourceLayoutId => Resource.Layout.FragmentFavoris;
        public SearchFavoritesViewModel ViewModel { get; private set;}

        public bool ShowHeader { get; set; }

        public Action OnViewCreatedCallback { get; set; }

        protected override void CreateViewModel()
        {
            ViewModel = BrivilorDroidApp.Current.CreateViewModel<SearchFavoritesViewModel>();
            // The handler only sets a flag, so favorites can change while this screen is hidden
            // and the search waits until it appears.
            var favService = BrivilorDroidApp.Current.ServiceProvider.GetRequiredService<FavoritesService>();
            favService.FavoritesChanged += OnFavoritesChanged;
        }
        
        protected override void RetrieveViews(View rootView)
        {            
            rootView.FindViewById(Resource.Id.lockIndicator).Visibility = ShowHeader ? ViewStates.Visible : ViewStates.Gone;
            rootView.FindViewById(Resource.Id.titleActionPanel).Visibility = ShowHeader ? ViewStates.Visible : ViewStates.Gone;

            rootView.FindViewById<FontButton>(Resource.Id.bntShowAdhesions).Click += (s, e) =>
            {
                ShowAdhesions(true);
            };

            _lblNbResults = rootView.FindViewById<FontTextView>(Resource.Id.numResults);
            _noResultsView = rootView.FindViewById(Resource.Id.noResultsView);

            // The list fragment is initialized from ViewModel.List, so one search feeds both its
            // rows and the count shown here.
            ShowList(false);

            ViewModel.List.Items.CollectionChanged += OnItemsCollectionChanged;

            _noResultsView.FadeOut(null, false);

            _lblNbResults.Text = "Chargement...";
            // Initialize must finish before the first ExecuteSearch; both run off the main thread,
            // and results reach the label through the collection handler.
            TaskHelper.RunInBackground(async () =>
            {
                await ViewModel.Initialize();
                await ViewModel.ExecuteSearch();
            });

            OnViewCreatedCallback?.Invoke();
        }

        public override void OnViewDidAppeared()
        {
            base.OnViewDidAppeared();

            if (_reloadOnShow)
            {
                _lblNbResults.Text = "Chargement...";
                TaskHelper.RunInBackground(async () =>
                {
                    await ViewModel.ExecuteSearch();
                    this.InvokeOnMainThread(() =>
                    {
                        // The panel is checked again after a reload and shown only when the list
                        // is empty and no longer loading.
                        _noResultsView.Fade(ViewModel.List?.Items?.Count == 0 && !ViewModel.List.IsLoading, null, true);
                    });
                });
            }
            _reloadOnShow = false;
        }

        // Actions
        private void UpdateButtons()
        {
        }
        public void ShowList(bool animated)
        {
            this.ShowFragment<SearchResultsListFragment>(animated, fragment =>
            {
                fragment.InitializeFrom(ViewModel.List, false);
            });
        }

        public void ShowAdhesions(bool animated)
        {
        }

        public void ShowMap(bool animated)
        {
            this.ShowFragment<SearchResultsMapFragment>(animated, fragment =>
            {
                // The map shares the same list as the list fragment, so switching views keeps the
                // same results.
                fragment.InitializeFrom(ViewModel.List);
            });
        }

        public void OnFragmentChanged()
        {
            UpdateButtons();
        }

        // Events
        private void OnFavoritesChanged(object sender, EventArgs e)
        {
            _reloadOnShow = true;
        }
        
        private void OnItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            this.InvokeOnMainThread(() =>
            {
                // Example: 5 items after loading gives "5 favoris" and fades the panel out; 0
                // items after loading gives "0 favoris" and fades it in; while loading the label
                // keeps its previous text and the panel fades out.
                if(!ViewModel.List.IsLoading)
                    _lblNbResults.Text = $"{ViewModel.List.ItemsCount ?? 0} favoris";
                if (!ViewModel.List.IsLoading && ViewModel.List.ItemsCount == 0)
                {
                    _noResultsView.FadeIn(null, true);
                }
                else
                {
                    _noResultsView.FadeOut(null, true);
                }
            });
        }

        protected override void OnNetworkStatusChanged()
        {
            base.OnNetworkStatusChanged();
            // A search reruns on reconnection only when the view model reports it needs one; if
            // the screen is hidden it is deferred to OnViewDidAppeared.
            if (Brivilor.Core.App.Current.IsOnline && View != null && ViewModel.ShouldReload)
            {
                if (IsViewVisible)
                {
                    TaskHelper.RunInBackground(async () =>
                        await ViewModel.ExecuteSearch());
                }
                else
                    _reloadOnShow = true;
            }
        }
    }
}
