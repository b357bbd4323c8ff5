/*
 * Shows one family member's profile: name, birth date with age, activity categories and addresses,
 * and lets the user edit each part. RetrieveViews wires the two list adapters and buttons, draws
 * the profile passed in as Profil, then loads the full profile in the background through
 * EditFamilyMemberProfilViewModel and rebuilds both lists on the main thread. Each edit opens
 * another activity: it assigns NavigationBridge.FinishedNavigating first, then calls
 * StartActivity, and that callback hands the started activity its data and save delegates. A
 * successful member-info save sets _profilUpdated, and OnViewDidDisappeared then asks a
 * UserFamilyFragment to reload.
 */
using Android.OS;
using Android.Views;
using Android.Content;
using System;
using System.Linq;
using Brivilor.Common.ViewModels;
using Brivilor.Core.Extensions;
using Brivilor.Core.Helpers;
using Brivilor.Droid.Core.Activities;
using Brivilor.Droid.Core.Helpers;
using Brivilor.Droid.Core.UI;
using Brivilor.Droid.Core.UI.Controls;
using Brivilor.Droid.Core.Extensions;
using Brivilor.Droid.Adapters;
using Brivilor.Common.Models.Brivilor;
using Android.Widget;

namespace Brivilor.Droid.Activities
{
    public class EditFamilyMemberProfilFragment : FragmentBase, ILoaderController
    {
        #region Constructor

        public EditFamilyMemberProfilFragment(INavigationController navigationController)
        {
            NavigationController = navigationController;
        }

        #endregion

        #region ILoaderController implementation

        public bool ShouldShowLoader { get; set; }
        Android.Views.View _loaderView;
        /// <summary>
        /// Looked up on first access and cached in _loaderView, so the fragment's view must already
        /// exist the first time the loader is used.
        /// </summary>
        public Android.Views.View LoaderView => _loaderView ??= View.FindViewById(Resource.Id.partial_loader);

        #endregion

        #region Fields

        /// <summary>
        /// Set only after a successful save in EditInfos. OnViewDidDisappeared reads it to decide
        /// whether a UserFamilyFragment must reload its data.
        /// </summary>
        bool _profilUpdated;

        #endregion

        #region Properties

        protected override int ResourceLayoutId => Resource.Layout.fragment_family_member_profil;

        public INavigationController NavigationController { get; }

        /// <summary>
        /// Used only by EditInfos, which sends the edited member to SaveFamilyMember through it.
        /// </summary>
        public UserFamilyViewModel UserFamilyViewModel { get; set; }

        /// <summary>
        /// Supplied by the caller. Its Id drives ViewModel.Initialize, and it stands in for
        /// ViewModel.Profil in the UI until that profile has been loaded.
        /// </summary>
        public UserProfil Profil { get; set; }

        public EditFamilyMemberProfilViewModel ViewModel { get; private set; }

        public ActivitiesListAdapter CategoriesAdapter { get; private set; }
        public AddressesListAdapter AddressesAdapter { get; private set; }

        #endregion

        #region Private methods

        /// <summary>
        /// Create the view model
        /// </summary>
        protected override void CreateViewModel()
        {
            ViewModel = BrivilorDroidApp.Current.CreateViewModel<EditFamilyMemberProfilViewModel>();
        }

        /// <summary>
        /// Retrieve the views from the given view
        /// </summary>
        /// <param name="rootView"></param>
        protected override void RetrieveViews(View rootView)
        {
            // Both adapters use delete-capable row layouts, and their delete callbacks go through
            // the confirmation methods below rather than removing items directly.
            CategoriesAdapter = new ActivitiesListAdapter(Activity, Resource.Layout.row_activities_list_delete);
            CategoriesAdapter.OnDeleteItemClicked = (cat) =>
            {
                RemoveActivity(cat);
            };
            AddressesAdapter = new AddressesListAdapter(Activity, Resource.Layout.row_address_list);
            AddressesAdapter.OnDeleteItemClicked = (addr) =>
            {
                RemoveAddress(addr);
            };

            var listView = rootView.FindViewById<FitListView>(Resource.Id.fragment_family_member_profil_listview_activities);
            listView.Adapter = CategoriesAdapter;

            var addrView = rootView.FindViewById<FitListView>(Resource.Id.fragment_family_member_profil_listview_addresses);
            addrView.Adapter = AddressesAdapter;
            // Tapping an address row reuses the same EditAddress flow that AddAddress uses for a
            // new address.
            addrView.ItemClick += (s, e) =>
            {
                EditAddress(AddressesAdapter[e.Position]);
            };

            //Events
            rootView.FindViewById<FontButton>(Resource.Id.fragment_family_member_profil_button_addactivity).Click += (s,e) =>
            {
                AddActivity();
            };
            rootView.FindViewById<FontButton>(Resource.Id.fragment_family_member_profil_button_addresse).Click += (s, e) =>
            {
                AddAddress();
            };
            rootView.FindViewById<FontButton>(Resource.Id.fragment_family_member_profil_button_edit).Click += (s, e) =>
            {
                EditInfos();
            };

            // First draw from the caller's Profil, so the name and age appear before the
            // background load finishes.
            UpdateProfilUI();

            this.ShowLoader();
            // Initialize is skipped when no Profil was assigned. The lists are then rebuilt from
            // whatever ViewModel.Profil holds, which may be null.
            TaskHelper.RunInBackground(async () =>
            {
                //Initialiser les données du profile
                if (Profil != null)
                    await ViewModel.Initialize(Profil.Id);

                // The adapters and text views are touched only on the main thread. The loader is
                // hidden only after both lists have been rebuilt.
                this.InvokeOnMainThread(() =>
                {
                    UpdateProfilUI();
                    CategoriesAdapter.Rebuild(ViewModel.Profil?.Categories);
                    AddressesAdapter.Rebuild(ViewModel.Profil?.Address);

                    this.HideLoader();
                });
            });
        }

        /// <summary>
        /// Met à jour l'UI du profil
        /// </summary>
        private void UpdateProfilUI()
        {
            // Prefers the loaded view-model profile and falls back to the caller's one. If both
            // are null, the name line becomes a single space and the birth line is left empty.
            var profil = ViewModel.Profil ?? Profil;

            View.FindViewById<FontTextView>(Resource.Id.fragment_family_member_profil_textview_firstlastname).Text = $"{profil?.FirstName} {profil?.LastName}";
            var ageLabel = string.Empty;
            if (profil != null && profil.Birthday.HasValue)
            {
                int age = profil.Birthday.Value.GetYears();
                // Adds the plural "s" only above one year, so an age of 1 gives "(1 an)" and an
                // age of 5 gives "(5 ans)".
                var ageUnit = age > 1 ? "s" : string.Empty;

                ageLabel = $"Né le {profil.Birthday.Value:dd/MM/yyyy} ({age} an{ageUnit})";
            }

            View.FindViewById<FontTextView>(Resource.Id.fragment_family_member_profil_textview_birthdate).Text = ageLabel;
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
                // Runs each time the selection changes. A null selection is ignored, and
                // AddCategorie is awaited before any UI work.
                actv.ViewModel.SelectedItemChanged += async (s, e) =>
                {
                    var item = actv.ViewModel.SelectedItem;
                    if (item != null)
                    {
                        //Ajouter la catégorie
                        var result = await ViewModel.AddCategorie(item.Id);
                        this.InvokeOnMainThread(() =>
                        {
                            // A null result and a non-success status both count as failure. The
                            // error is shown on the selection screen, which stays open so the user
                            // can pick again.
                            if (result?.IsSuccessStatusCode != true)
                            {
                                actv.ShowErrorPopup("Une erreur est survenue");
                                return;
                            }

                            // The selection screen is closed only on success, and then the list is
                            // redrawn from the view model's categories.
                            actv.Finish();
                            CategoriesAdapter.Rebuild(ViewModel.Profil?.Categories);
                        });
                    }
                };
            };

            //Ouvrir l'activité de CategorySelectActivity
            var intent = new Intent(Context, typeof(CategorySelectActivity));
            // The callback above must already be assigned at this point, because it is what
            // connects the started activity back to this fragment.
            StartActivity(intent);
        }

        public void RemoveActivity(Categorie cat)
        {
            // Nothing is sent unless the user confirms. The final two arguments label the confirm
            // and cancel buttons.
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
                        // Hidden before the result is checked, so the loader also clears on the
                        // error path.
                        this.HideLoader();

                        if (result?.IsSuccessStatusCode != true)
                        {
                            Activity.ShowErrorPopup("Une erreur est survenue");
                            return;
                        }

                        CategoriesAdapter.Rebuild(ViewModel.Profil?.Categories);
                    });
                });
            }, "Supprimer", "Annuler");
        }

        public void AddAddress()
        {
            // A new address from the view model goes through the same edit screen as an existing
            // one.
            var addr = ViewModel.CreateAddress();
            EditAddress(addr);
        }

        public void EditAddress(Address address)
        {
            // Gives the edit activity the address, a close handler and a save delegate. The list
            // is rebuilt only when the activity reports that it closed with a save.
            NavigationBridge.FinishedNavigating = (activity) =>
            {
                (activity as EditAddressActivity).Address = address;
                var actv = activity as EditAddressActivity;
                (activity as EditAddressActivity).OnClosed = (saved) =>
                {
                    if (saved)
                    {
                        AddressesAdapter.Rebuild(ViewModel.Profil?.Address);
                    }
                };
                actv.SaveAddress = (addr, callback) =>
                {
                    TaskHelper.RunInBackground(async () =>
                    {
                        // Runs the save off the main thread. The boolean outcome is then passed to
                        // the activity's callback on the main thread, and the activity decides
                        // what to do next.
                        var saved = await ViewModel.SaveAddress(addr);
                        var success = saved;
                        this.InvokeOnMainThread(() =>
                        {
                            callback?.Invoke(success);
                        });
                    });
                };
            };

            var intent = new Intent(Context, typeof(EditAddressActivity));
            StartActivity(intent);
        }

        public void RemoveAddress(Address address)
        {
            Activity.ShowConfirmPopup("Attention", "Êtes-vous sûr de vouloir supprimer cette adresse ?", (validated) =>
            {
                if (!validated)
                    return;

                //Afficher le loader
                this.ShowLoader();
                TaskHelper.RunInBackground(async () =>
                {
                    var result = await ViewModel.RemoveAddress(address.Id);
                    this.InvokeOnMainThread(() =>
                    {
                        this.HideLoader();

                        if (!result)
                        {
                            Activity.ShowErrorPopup("Une erreur est survenue");
                            return;
                        }

                        AddressesAdapter.Rebuild(ViewModel.Profil?.Address);
                    });
                });
            }, "Supprimer", "Annuler");
        }

        private void EditInfos()
        {
            // The same fallback as UpdateProfilUI decides which profile object is handed to the
            // info editor.
            var profil = ViewModel.Profil ?? Profil;

            //Lors du retour, on met à jour le profil
            NavigationBridge.FinishedNavigating = (activity) =>
            {
                (activity as EditFamilyMemberInfoActivity).UserProfil = profil;
                var actv = activity as EditFamilyMemberInfoActivity;
                (activity as EditFamilyMemberInfoActivity).OnClosed = (saved) =>
                {
                    if(saved)
                    {
                        // Marks that the family list is now stale and redraws the name and age
                        // here right away.
                        _profilUpdated = true;
                        UpdateProfilUI();
                    }
                };
                // The activity supplies the item to save and a callback. The fragment only
                // performs the save and reports success or failure back on the main thread.
                actv.ExecuteSave = (item, callback) =>
                {
                    TaskHelper.RunInBackground(async () =>
                    {
                        // The save goes through UserFamilyViewModel, which must be assigned before
                        // this screen is shown; a failed or missing response counts as a failure.
                        var updatedProfile = await UserFamilyViewModel.SaveFamilyMember(item);
                        var success = updatedProfile?.IsSuccess ?? false;
                        this.InvokeOnMainThread(() =>
                        {
                            callback?.Invoke(success);
                        });
                    });
                };
            };

            //Ouvrir l'activité de EditFamilyMemberInfoActivity
            var intent = new Intent(Context, typeof(EditFamilyMemberInfoActivity));
            StartActivity(intent);
        }

        public override void OnViewDidDisappeared()
        {
            //Mettre à jour la source
            if (_profilUpdated)
            {
                // Looks only at the last entry of the fragment stack. The as-cast gives null when
                // that entry is another fragment type, and in that case no reload is requested.
                var userFamilyFragment = NavigationController.FragmentStack.ElementAt(NavigationController.FragmentStack.Count() - 1) as UserFamilyFragment;
                if(userFamilyFragment != null)
                {
                    userFamilyFragment.ShouldReload = true;
                }
            }

            //Base
            base.OnViewDidDisappeared();
        }

        #endregion
    }
}
