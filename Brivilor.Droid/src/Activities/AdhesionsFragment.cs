/*
 * Shows the user's memberships in a list, with a result count label, an empty-state panel and
 * buttons to add one. CreateViewModel builds the view models and subscribes to the item
 * collection, so any change rebuilds the adapter and hides the loader. RetrieveViews then wires
 * the views and starts the first load. Refresh runs in the background: the first call initializes
 * the view model and starts the family view model's setup, later calls reload, and the result is
 * applied on the main thread. Deleting, and adding when the add screen reports a save, both end in
 * another Refresh, so the list and count follow each change.
 */
using Android.Views;
using Android.Widget;
using Brivilor.Common.ViewModels;
using Brivilor.Core.Helpers;
using Brivilor.Droid.Adapters;
using Brivilor.Droid.Core.Activities;
using Brivilor.Droid.Core.Extensions;
using Brivilor.Droid.Core.Helpers;
using Brivilor.Droid.Core.UI;
using Brivilor.Droid.Core.UI.Controls;
using Brivilor.Droid.Extensions;
using System;
using System.Collections.Specialized;
using System.Linq;
using Brivilor.Common.Services.Medias;
using Microsoft.Extensions.DependencyInjection;
using Brivilor.Common.Models.Brivilor;

namespace Brivilor.Droid.Activities
{
    public class AdhesionsFragment : FragmentBase, ILoaderController, IAlertContainer
    {
        /// <summary>
        /// Chooses Initialize over Reload and triggers the family setup and the "Chargement..."
        /// label; it is cleared only after the background load completes.
        /// </summary>
        private bool _isFirstLoad = true;
        private bool _shouldReload;
        private bool _shouldRefresh;
        private FontTextView _lblNbResults;
        private View _noResultsView;
        private View _loaderView;
        private View _alertPanelContainer;

        public ListView ListView { get; private set; }
        public AdhesionsViewModel ViewModel { get; private set; }
        public UserFamilyViewModel FamillyViewModel { get; set; }
        public IMediaService MediaService { get; private set; }
        protected override int ResourceLayoutId => Resource.Layout.FragmentAdhesions;

        public bool ShouldShowLoader { get; set; }
        public bool ShowHeader { get; set; }
        public Action OnViewCreatedCallback { get; set; }

        /// <summary>
        /// Looked up on first access and cached, so it needs View to exist by then, that is, after
        /// the view is created.
        /// </summary>
        public View LoaderView => _loaderView ?? (_loaderView = View.FindViewById<View>(Resource.Id.loader));
        /// <summary>
        /// Cached on first access in the same way as LoaderView.
        /// </summary>
        public View AlertPanelContainer => _alertPanelContainer ?? (_alertPanelContainer = View.FindViewById<View>(Android.Resource.Id.Content));
        public AdhesionsListAdapter ListAdapter { get; private set; }

        protected override void CreateViewModel()
        {
            ViewModel = Brivilor.Core.App.Current.CreateViewModel<AdhesionsViewModel>();
            // Each add, remove or reset of Items rebuilds the adapter and hides the loader through
            // OnItemsCollectionChanged.
            ViewModel.Items.CollectionChanged += OnItemsCollectionChanged;
            FamillyViewModel = BrivilorDroidApp.Current.CreateViewModel<UserFamilyViewModel>();
            MediaService = Brivilor.Core.App.Current.ServiceProvider.GetRequiredService<IMediaService>();
        }

        protected override void RetrieveViews(View rootView)
        {
            _lblNbResults = rootView.FindViewById<FontTextView>(Resource.Id.numResults);
            _noResultsView = rootView.FindViewById(Resource.Id.noResultsView);
            // Hidden at start; the load result decides later whether it fades back in.
            _noResultsView.FadeOut(null, false);

            // ShowHeader is read only here, so it must be set before the view is created;
            // ClubsFragment sets it to false when embedding this fragment.
            rootView.FindViewById(Resource.Id.lockIndicator).Visibility = ShowHeader ? ViewStates.Visible : ViewStates.Gone;
            rootView.FindViewById(Resource.Id.titleActionPanel).Visibility = ShowHeader ? ViewStates.Visible : ViewStates.Gone;

            rootView.FindViewById<FontButton>(Resource.Id.bntShowFavorites).Click += (s, e) =>
            {
                ShowFavorites(true);
            };

            rootView.FindViewById<FontButton>(Resource.Id.btnAddAdhesion).Click += (s, e) =>
            {
                AddAdhesion();
            };

            // The empty-state button starts the same add flow as the toolbar button.
            rootView.FindViewById<FontButton>(Resource.Id.btnAddFirstAdhesion).Click += (s, e) =>
            {
                AddAdhesion();
            };

            ListView = rootView.FindViewById<ListView>(Resource.Id.listView);
            // The adapter wraps ViewModel.Items, and row clicks index ListAdapter.Items by
            // position, so the adapter's list must stay in step with the shown rows through
            // Rebuild.
            ListView.Adapter = ListAdapter = new AdhesionsListAdapter(this, Resource.Layout.CellAdhesion, ViewModel.Items);
            ListView.ItemClick += (s, e) =>
            {
                OpenItem(ListAdapter.Items[e.Position]);
            };

            // The loader is shown here with its own options, so the first Refresh is told not to
            // show it again.
            this.ShowLoader(null, true, false, true);
            Refresh(false);

            // Runs last, once the views and subscriptions exist; ClubsFragment uses it to hook the
            // item count and optionally hide this view.
            OnViewCreatedCallback?.Invoke();
        }

        public override void OnViewDidAppeared()
        {
            base.OnViewDidAppeared();

            if (_shouldRefresh)
            {
                Refresh();
            }
            _shouldRefresh = false;

            if (_shouldReload)
            {
                _shouldReload = false;
                ListAdapter.NotifyDataSetChanged();
            }
        }

        public void Refresh(bool showLoader = true)
        {
            // Does nothing before the view exists or after it is gone, because the labels and
            // panels it updates are looked up in RetrieveViews.
            if (View == null) return;

            if (showLoader)
            {
                this.ShowLoader(null, true, true, false);
            }

            if (_isFirstLoad)
            {
                _lblNbResults.Text = "Chargement...";
                // Family initialization is not awaited by the list load, so the list can appear
                // before it finishes; AddAdhesion later hands this same family view model to the
                // add screen.
                TaskHelper.RunInBackground(async () =>
                {
                    await FamillyViewModel.Initialize();
                });
            }

            TaskHelper.RunInBackground(async () =>
            {
                if (_isFirstLoad)
                    await ViewModel.Initialize();
                else
                    await ViewModel.Reload();
                _isFirstLoad = false;

                this.InvokeOnMainThread(() =>
                {
                    // Example: 0 items hides the loader, fades the empty panel in and shows "0
                    // adhésion"; 1 gives "1 adhésion"; 3 gives "3 adhésions", fades the panel out
                    // and leaves the loader to OnItemsCollectionChanged.
                    var count = ViewModel.Items?.Count() ?? 0;
                    var hasResults = count > 0;
                    if(!hasResults)
                        this.HideLoader();

                    _noResultsView.Fade(!hasResults, null, true);
                    _lblNbResults.Text = $"{count} adhésion{(count > 1 ? "s" : string.Empty)}";
                });
            });
        }

        public void ShowFavorites(bool animated)
        {
        }

        // Events
        private void OnItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Collection events can come from the background load, so the adapter rebuild is
            // posted to the main thread.
            this.InvokeOnMainThread(() =>
            {
                ListAdapter.Rebuild();
                this.HideLoader();
            });
        }

        protected override void OnNetworkStatusChanged()
        {
            base.OnNetworkStatusChanged();

            if (Brivilor.Core.App.Current.IsOnline && View != null && _shouldReload)
            {
                if (IsViewVisible)
                    Refresh();
                else
                    _shouldRefresh = true;
            }
        }

        // Actions
        private void AddAdhesion()
        {
            // Stored before StartActivity so it is in place when the new activity is created; it
            // passes the shared family view model and refreshes only when the add screen reports a
            // save.
            NavigationBridge.FinishedNavigating = (activity) =>
            {
                (activity as AddAdhesionActivity).FamillyViewModel = FamillyViewModel;
                (activity as AddAdhesionActivity).OnClosed = (saved) =>
                {
                    if (saved)
                        Refresh();

                };
            };
            var intent = new Android.Content.Intent(Context, typeof(AddAdhesionActivity));
            StartActivity(intent);
        }

        public void DeleteAdhesion(Adhesion adhesion)
        {
            // Nothing happens unless the user confirms; a false delete result shows an error popup
            // and leaves the list as is, while success triggers a Refresh with its own loader.
            Activity.ShowConfirmPopup("Attention", "Êtes-vous sûr de vouloir supprimer cette adhésion ?", (validated) =>
            {
                if (!validated)
                    return;
                this.ShowLoader(null, true, true, false);

                TaskHelper.RunInBackground(async () =>
                {
                    var result = await ViewModel.DeleteAdhesion(adhesion.Id);

                    this.InvokeOnMainThread(() =>
                    {
                        this.HideLoader();

                        if (!result)
                            Activity.ShowErrorPopup("Une erreur est survenue");
                        else
                            Refresh();
                    });
                });
            }, "Supprimer", "Annuler");
        }

        public void OpenItem(Adhesion adhesion)
        {
            // A null item or one without a partner is ignored; otherwise the partner's place
            // detail opens by its id.
            if (adhesion?.Partenaire != null)
                Activity.ShowPlaceDetail(adhesion.Partenaire.Id);
        }
    }
}
