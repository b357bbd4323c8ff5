/*
 * Lists the user's activity categories through UserActivitiesViewModel and lets the user add or
 * remove them. RetrieveViews shows the loader, awaits Initialize in the background and then fills
 * the adapter from ViewModel.Items on the main thread. Adding goes through CategorySelectActivity:
 * the NavigationBridge callback is assigned before StartActivity, and it watches that activity's
 * selection to call AddCategorie. Removal first asks for confirmation, then calls RemoveCategorie.
 * After every successful change the list is rebuilt from ViewModel.Items, so the adapter always
 * reflects the view model's collection.
 */
using Android.OS;
using Android.Views;
using Android.Content;
using System.Linq;
using Brivilor.Common.ViewModels;
using Brivilor.Core.Helpers;
using Brivilor.Droid.Core.Activities;
using Brivilor.Droid.Core.Helpers;
using Brivilor.Droid.Core.UI;
using Brivilor.Droid.Core.UI.Controls;
using Brivilor.Droid.Core.Extensions;
using Brivilor.Droid.Adapters;
using Brivilor.Common.Models.Brivilor;

namespace Brivilor.Droid.Activities
{
    public class UserActivitiesFragment : FragmentBase, ILoaderController
    {
        #region Constructor

        public UserActivitiesFragment(INavigationController navigationController)
        {
            NavigationController = navigationController;
        }

        #endregion

        #region ILoaderController implementation

        public bool ShouldShowLoader { get; set; }
        Android.Views.View _loaderView;
        /// <summary>
        /// Resolved on first use and then cached, which requires the fragment view to exist by that
        /// time.
        /// </summary>
        public Android.Views.View LoaderView => _loaderView ??= View.FindViewById(Resource.Id.partial_loader);

        #endregion


        #region Fields

        FitListView _listView;

        #endregion

        #region Properties

        protected override int ResourceLayoutId => Resource.Layout.fragment_user_activities;

        public INavigationController NavigationController { get; }

        /// <summary>
        /// Holds the category list that every Rebuild call reads after a change.
        /// </summary>
        public UserActivitiesViewModel ViewModel { get; private set; }

        public ActivitiesListAdapter Adapter { get; private set; }

        #endregion

        #region Private methods

        /// <summary>
        /// Create the view model
        /// </summary>
        protected override void CreateViewModel()
        {
            ViewModel = BrivilorDroidApp.Current.CreateViewModel<UserActivitiesViewModel>();
        }

        /// <summary>
        /// Retrieve the views from the given view
        /// </summary>
        /// <param name="rootView"></param>
        protected override void RetrieveViews(View rootView)
        {
            Adapter = new ActivitiesListAdapter(Activity, Resource.Layout.row_activities_list_delete);
            // The method group sends each row's delete tap to the confirmation flow instead of
            // removing the row at once.
            Adapter.OnDeleteItemClicked = RemoveActivity;

            //Events
            rootView.FindViewById<FontButton>(Resource.Id.fragment_user_activities_button_addcategory).Click += (s, e) =>
            {
                AddActivity();
            };

            _listView = rootView.FindViewById<FitListView>(Resource.Id.fragment_user_activities_listview);
            _listView.Adapter = Adapter;

            // The loader stays visible until Initialize has finished and the adapter has been
            // filled on the main thread.
            this.ShowLoader();
            TaskHelper.RunInBackground(async () =>
            {
                await ViewModel.Initialize();
                this.InvokeOnMainThread(() =>
                {
                    Adapter.Rebuild(ViewModel.Items);
                    this.HideLoader();
                });
            });
        }

        /// <summary>
        /// Ouvre la fenetre pour ajouter une activité
        /// </summary>
        private void AddActivity()
        {
            //Lors du retour, on ajoute la categorie
            NavigationBridge.FinishedNavigating = (activity) =>
            {
                var actv = activity as CategorySelectActivity;
                // Each time the selection changes to a non-null category, it is added through the
                // view model before any UI is touched.
                actv.ViewModel.SelectedItemChanged += async (s, e) =>
                {
                    var item = actv.ViewModel.SelectedItem;
                    if(item != null)
                    {
                        //Ajouter la catégorie
                        var result = await ViewModel.AddCategorie(item.Id);
                        this.InvokeOnMainThread(() =>
                        {
                            // A null result and a non-success status both count as failure. The
                            // error appears on the selection screen, which stays open for another
                            // attempt.
                            if (result?.IsSuccessStatusCode != true)
                            {
                                actv.ShowErrorPopup("Une erreur est survenue");
                                return;
                            }

                            // The selection screen is closed only after a successful add, and then
                            // the list is redrawn.
                            actv.Finish();
                            Adapter.Rebuild(ViewModel.Items);
                        });
                    }                    
                };
            };

            //Ouvrir l'activité de CategorySelectActivity
            var intent = new Intent(Context, typeof(CategorySelectActivity));
            // Started only after FinishedNavigating has been assigned, so the new activity can be
            // wired to this fragment.
            StartActivity(intent);
        }

        public void RemoveActivity(Categorie cat)
        {
            Activity.ShowConfirmPopup("Attention", "Êtes-vous sûr de vouloir supprimer cette activité ?", (validated) =>
            {
                if (!validated)
                    return;

                //Afficher le loader
                this.ShowLoader();
                TaskHelper.RunInBackground(async () =>
                {
                    var result = await ViewModel.RemoveCategorie(cat.Id);
                    this.InvokeOnMainThread(() =>
                    {
                        // Hidden before the result is checked, so a failed removal also clears the
                        // loader.
                        this.HideLoader();

                        if (result?.IsSuccessStatusCode != true)
                        {
                            Activity.ShowErrorPopup("Une erreur est survenue");
                            return;
                        }

                        // Redrawn from ViewModel.Items, so the removed category disappears only if
                        // the view model dropped it.
                        Adapter.Rebuild(ViewModel.Items);
                    });
                });
            }, "Supprimer", "Annuler");
        }

        #endregion
    }
}
