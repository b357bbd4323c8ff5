/*
 * Lists the user's family members and lets the user add, edit or remove them. RetrieveViews wires
 * the adapter, the add button and row taps, then calls Reload. Reload initializes the view model
 * in the background and rebuilds the adapter on the main thread, showing the loader in between.
 * Adding goes through EditFamilyMemberInfoActivity: before the activity starts, a callback
 * assigned to NavigationBridge.FinishedNavigating hands it the new member, a save routine and a
 * close handler. Editing pushes an EditFamilyMemberProfilFragment that shares this view model, and
 * removing asks for confirmation first.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Brivilor.Common.ViewModels;
using Brivilor.Core.Helpers;
using Brivilor.Droid.Adapters;
using Brivilor.Droid.Core;
using Brivilor.Droid.Core.Activities;
using Brivilor.Droid.Core.Extensions;
using Brivilor.Droid.Core.Helpers;
using Brivilor.Droid.Core.UI;
using Brivilor.Droid.Core.UI.Controls;

namespace Brivilor.Droid.Activities
{
    public class UserFamilyFragment : FragmentBase, ILoaderController
    {
        protected override int ResourceLayoutId => Resource.Layout.user_familly_activity;

        private FitListView _listView;
        private View _loaderView;

        public bool ShouldShowLoader { get; set; }
        /// <summary>
        /// Looked up from the root view on first access, then cached in _loaderView.
        /// </summary>
        public View LoaderView => _loaderView ?? (_loaderView = View.FindViewById(Resource.Id.loader));
        public INavigationController NavigationController { get; }
        public UserFamilyViewModel ViewModel { get; private set; }
        public UserFamilyListAdapter Adapter { get; private set; }
        /// <summary>
        /// When true, the next OnViewDidAppeared reloads the list. Reload sets it back to false, so
        /// one request triggers one reload.
        /// </summary>
        public bool ShouldReload { get; set; }

        public UserFamilyFragment(INavigationController navigationController)
        {
            NavigationController = navigationController;
        }

        protected override void CreateViewModel()
        {
            ViewModel = BrivilorDroidApp.Current.CreateViewModel<UserFamilyViewModel>();
        }

        protected override void RetrieveViews(View rootView)
        {
            // The adapter is created before the list is bound so that delete clicks on a row reach
            // RemoveFamilyMember.
            Adapter = new UserFamilyListAdapter(Activity, Resource.Layout.user_familly_row_layout);
            Adapter.OnDeleteItemClicked = RemoveFamilyMember;

            rootView.FindViewById<FontButton>(Resource.Id.add_profil_button).Click += (s, e) => AddFamilyMember();

            _listView = rootView.FindViewById<FitListView>(Resource.Id.user_family_list);
            _listView.Adapter = Adapter;
            // A tap opens the editor for the profile at the tapped position, which is read from
            // the adapter rather than from the view model.
            _listView.ItemClick += (s, e) => EditFamilyMember(Adapter[e.Position]);

            // The first load happens here, so the list fills as soon as the views exist, whatever
            // ShouldReload holds.
            Reload();
        }

        public override void OnViewDidAppeared()
        {
            base.OnViewDidAppeared();

            if (ShouldReload)
            {
                Reload();
            }
        }

        private void Reload()
        {
            // Cleared before loading starts, so a later OnViewDidAppeared does not reload again
            // unless the flag is set once more.
            ShouldReload = false;
            this.ShowLoader();
            TaskHelper.RunInBackground(async () =>
            {
                await ViewModel.Initialize();
                // The adapter and the loader are UI objects, so updating them is moved back to the
                // main thread once Initialize completes.
                this.InvokeOnMainThread(() =>
                {
                    Adapter.Rebuild(ViewModel.Items);
                    this.HideLoader();
                });
            });
        }

        public void AddFamilyMember()
        {
            // The view model creates the member here; it is only sent to the server through
            // ExecuteSave below.
            var member = ViewModel.CreateFamilyMember();
            // The callback receives the started activity and casts it to
            // EditFamilyMemberInfoActivity, so any other activity type would make the casts throw.
            NavigationBridge.FinishedNavigating =
                (activity) =>
                {
                    ((EditFamilyMemberInfoActivity)activity).UserProfil = member;
                    var instance = ((EditFamilyMemberInfoActivity)activity);
                    ((EditFamilyMemberInfoActivity)activity).OnClosed = (saved) =>
                    {
                        // On a successful save the list is rebuilt and the editor is opened for
                        // member. By then member holds the Result returned by the save, not the
                        // object created above.
                        if (saved)
                        {
                            Adapter.Rebuild(ViewModel.Items);
                            this.EditFamilyMember(member);
                        }
                    };
                    // The activity calls ExecuteSave with the item to store. The save runs in the
                    // background and its outcome goes to the activity's callback on the main
                    // thread.
                    instance.ExecuteSave = (item, callback) =>
                    {
                        TaskHelper.RunInBackground(
                            async () =>
                            {
                                var response = await ViewModel.SaveFamilyMember(item);
                                // A null response counts as a failure.
                                bool success = response?.IsSuccess ?? false;
                                // OnClosed captures this same variable, so reassigning it here
                                // changes which profile EditFamilyMember receives. A null response
                                // sets it to null.
                                member = response?.Result;
                                this.InvokeOnMainThread(() =>
                                {
                                    callback?.Invoke(success);
                                });
                            });
                    };
                };
            // The activity is started only after the FinishedNavigating callback has been
            // assigned.
            var intent = new Intent(this.Context, typeof(EditFamilyMemberInfoActivity));
            StartActivity(intent);
        }

        public void EditFamilyMember(Common.Models.Brivilor.UserProfil profil)
        {
            var fragment = new EditFamilyMemberProfilFragment(NavigationController);
            fragment.Profil = profil;
            // The edit screen is given this fragment's view model instance rather than a new one.
            fragment.UserFamilyViewModel = this.ViewModel;
            // The title is the first and last name joined by a space, so "A" and "B" give "A B".
            string title = $"{profil.FirstName} {profil.LastName}";
            NavigationController.PushFragment(fragment, title);
        }

        public void RemoveFamilyMember(Common.Models.Brivilor.UserProfil profil)
        {
            this.Activity.ShowConfirmPopup("Attention",
                                           "Êtes-vous sûr de vouloir supprimer ce membre de famille ?",
                                           (validated) =>
                                           {
                                               // Cancelling returns before the loader is shown, so
                                               // nothing needs hiding.
                                               if (!validated) return;
                                               this.ShowLoader();
                                               TaskHelper.RunInBackground(
                                                   async () =>
                                                   {
                                                       // Removal is by Id. The loader is hidden on both
                                                       // outcomes, and the list is rebuilt only when the
                                                       // call returns true.
                                                       var removed = await ViewModel.RemoveFamilyMember(profil.Id);
                                                       bool result = removed;
                                                       this.InvokeOnMainThread(() =>
                                                       {
                                                           this.HideLoader();
                                                           if (!result)
                                                           {
                                                               this.Activity.ShowErrorPopup("Une erreur est survenue");
                                                               return;
                                                           }

                                                           Adapter.Rebuild(ViewModel.Items);
                                                       });
                                                   });

                                           }, "Supprimer", "Annuler");
        }
    }
}
