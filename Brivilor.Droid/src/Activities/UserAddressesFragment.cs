/*
 * Lists the user's addresses through UserAddressesViewModel and supports adding, editing and
 * deleting them. RetrieveViews shows the loader, awaits Initialize in the background and fills the
 * adapter from ViewModel.Items on the main thread. Both adding and editing open
 * EditAddressActivity through a NavigationBridge callback assigned before StartActivity. That
 * callback gives the activity the address, a save delegate that calls ViewModel.SaveAddress off
 * the main thread, and a close handler that rebuilds the list after a save. Deletion asks for
 * confirmation, then calls RemoveAddress, and the list is redrawn only when that call returns
 * true.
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
using Android.Widget;

namespace Brivilor.Droid.Activities
{
    public class UserAddressesFragment : FragmentBase, ILoaderController
    {
        #region Constructor

        public UserAddressesFragment(INavigationController navigationController)
        {
            NavigationController = navigationController;
        }

        #endregion

        #region ILoaderController implementation

        public bool ShouldShowLoader { get; set; }
        Android.Views.View _loaderView;
        /// <summary>
        /// Cached after the first lookup, so it depends on the fragment view already existing.
        /// </summary>
        public Android.Views.View LoaderView => _loaderView ??= View.FindViewById(Resource.Id.partial_loader);

        #endregion


        #region Fields

        FitListView _listView;

        #endregion

        #region Properties

        protected override int ResourceLayoutId => Resource.Layout.fragment_user_addresses;

        public INavigationController NavigationController { get; }

        public UserAddressesViewModel ViewModel { get; private set; }

        /// <summary>
        /// Rows come from ViewModel.Items. A row tap and a delete tap each lead to one of the flows
        /// below.
        /// </summary>
        public AddressesListAdapter Adapter { get; private set; }

        #endregion

        #region Private methods

        /// <summary>
        /// Create the view model
        /// </summary>
        protected override void CreateViewModel()
        {
            ViewModel = BrivilorDroidApp.Current.CreateViewModel<UserAddressesViewModel>();
        }

        /// <summary>
        /// Retrieve the views from the given view
        /// </summary>
        /// <param name="rootView"></param>
        protected override void RetrieveViews(View rootView)
        {
            Adapter = new AddressesListAdapter(Activity, Resource.Layout.row_address_list);
            // A delete tap goes to RemoveAddress, which asks for confirmation before anything is
            // sent.
            Adapter.OnDeleteItemClicked = RemoveAddress;

            //Events
            rootView.FindViewById<FontButton>(Resource.Id.fragment_user_addresses_button_addaddress).Click += (s, e) =>
            {
                AddAddress();
            };

            _listView = rootView.FindViewById<FitListView>(Resource.Id.fragment_user_addresses_listview);
            _listView.Adapter = Adapter;
            _listView.ItemClick += (s, e) =>
            {
                // The tapped position is used to index the adapter, and that address is opened for
                // editing.
                EditAddress(Adapter[e.Position]);
            };

            // The loader is hidden only after Initialize completes and the adapter has been filled
            // on the main thread.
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
        /// Ouvre la fenetre pour ajouter une addresse
        /// </summary>
        public void AddAddress()
        {
            // The view model creates the new address, which then follows exactly the same edit and
            // save path as an existing one.
            var addr = ViewModel.CreateAddress();
            EditAddress(addr);
        }

        /// <summary>
        /// Ouvre la fenetre pour modifier une addresse
        /// </summary>
        public void EditAddress(Address address)
        {
            // Configures the started EditAddressActivity with the address to edit. The list is
            // rebuilt from ViewModel.Items only when the activity reports that it closed after a
            // save.
            NavigationBridge.FinishedNavigating = (activity) =>
            {
                (activity as EditAddressActivity).Address = address;
                var actv = activity as EditAddressActivity;
                (activity as EditAddressActivity).OnClosed = (saved) =>
                {
                    if(saved)
                    {
                        Adapter.Rebuild(ViewModel.Items);
                    }
                };
                actv.SaveAddress = (addr, callback) =>
                {
                    TaskHelper.RunInBackground(async () =>
                    {
                        // The save runs in the background. Its boolean outcome goes to the
                        // activity's callback on the main thread, and the activity decides whether
                        // to close or show an error.
                        var saved = await ViewModel.SaveAddress(addr);
                        var success = saved;
                        this.InvokeOnMainThread(() =>
                        {
                            callback?.Invoke(success);
                        });
                    });
                };
            };

            //Ouvrir l'activité de EditAddressActivity
            var intent = new Intent(Context, typeof(EditAddressActivity));
            // FinishedNavigating is assigned above before this call, so the activity can be wired
            // up once it has started.
            StartActivity(intent);
        }

        /// <summary>
        /// Supprime une addresse
        /// </summary>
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
                        // Cleared before the outcome is checked, so the loader does not stay on
                        // screen after a failure.
                        this.HideLoader();

                        // RemoveAddress returns a plain boolean here. A false result shows the
                        // error and leaves the list unchanged.
                        if(!result)
                        {
                            Activity.ShowErrorPopup("Une erreur est survenue");
                            return;
                        }

                        Adapter.Rebuild(ViewModel.Items);
                    });
                });

            }, "Supprimer", "Annuler");
        }

        #endregion
    }
}
