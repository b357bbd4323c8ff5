/*
 * Lets the user change their password. Three text fields are bound to the view model's old
 * password, new password and confirmation, and a button triggers the save. RetrieveViews finds the
 * fields, then initializes the view model in the background and rebinds the fields on the main
 * thread, showing the loader meanwhile. Save validates the fields, requires a connection and sends
 * the change; on success it shows a popup, and dismissing that popup pops this fragment.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Text;
using Android.Views;
using Android.Widget;
using Java.Lang;
using Brivilor.Common.ViewModels;
using Brivilor.Core.Helpers;
using Brivilor.Droid.Core;
using Brivilor.Droid.Core.Activities;
using Brivilor.Droid.Core.Binders;
using Brivilor.Droid.Core.Extensions;
using Brivilor.Droid.Core.UI;
using Brivilor.Droid.Core.UI.Controls;
using Brivilor.Droid.Core.UI.Extensions;

namespace Brivilor.Droid.Activities
{
    public class UserPasswordFragment : FragmentBase, ILoaderController
    {
        protected override int ResourceLayoutId => Resource.Layout.user_password_activity;

        private FontEditText _txbOldPassword;
        private FontEditText _txbPassword;
        private FontEditText _txbPasswordConfirmation;

        private View _loaderView;

        public bool ShouldShowLoader { get; set; }
        public View LoaderView => _loaderView ?? (_loaderView = View.FindViewById(Resource.Id.loader));
        public INavigationController NavigationController { get; }
        public UserPasswordViewModel ViewModel { get; private set; }

        public UserPasswordFragment(INavigationController navigationController)
        {
            NavigationController = navigationController;
        }

        protected override void CreateViewModel()
        {
            ViewModel = BrivilorDroidApp.Current.CreateViewModel<UserPasswordViewModel>();
        }

        protected override void RetrieveViews(View rootView)
        {
            // The click handler can be attached before the fields are found, because Save reads
            // the fields only through the bindings.
            rootView.FindViewById<FontButton>(Resource.Id.change_password_button).Click += async (s, e) => await Save();
            _txbOldPassword = rootView.FindViewById<FontEditText>(Resource.Id.old_password_edittext);
            _txbPassword = rootView.FindViewById<FontEditText>(Resource.Id.password_edittext);
            _txbPasswordConfirmation = rootView.FindViewById<FontEditText>(Resource.Id.password_confirmation_edittext);

            this.ShowLoader();
            TaskHelper.RunInBackground(async () =>
            {
                await ViewModel.Initialize();
                this.InvokeOnMainThread(() =>
                {
                    // ReBindModel runs only after Initialize completes, so the fields show the
                    // values the view model has just loaded.
                    this.ReBindModel();
                    this.HideLoader();
                });
            });
        }

        /// <summary>
        /// Each binder ties one edit text to one view model property. ValidateBindings and
        /// ReBindModel work through this set.
        /// </summary>
        protected override IEnumerable<IAndroidFieldBinder> PrepareBindings()
        {
            return new IAndroidFieldBinder[]
            {
                ViewModel.TextFieldBinder(_txbOldPassword, m => m.OldPassword),
                ViewModel.TextFieldBinder(_txbPassword, m => m.Password),
                ViewModel.TextFieldBinder(_txbPasswordConfirmation, m => m.PasswordConfirmation)
            };
        }

        private async Task Save()
        {
            bool canGoBack = false;
            bool validated = false;
            this.CloseKeyboard();
            // The && short-circuits, so ViewModel.Validate is skipped when a field binding fails
            // validation.
            if (this.ValidateBindings() && ViewModel.Validate())
            {
                if (BrivilorDroidApp.Current.IsOnline)
                {
                    // validated records that the loader was shown, so HideLoader at the end runs
                    // only in that case.
                    validated = true;
                    this.ShowLoader();
                    var response = await ViewModel.TrySave();
                    // A null response counts as a failure. The server's reason phrase is shown
                    // when there is one, and a fixed message otherwise.
                    canGoBack = response?.IsSuccessStatusCode ?? false;
                    if(!canGoBack)
                    {
                         Activity.ShowErrorPopup(response?.ReasonPhrase ?? @"Votre mot de passe n'a pas été modifié");
                    }
                }
                else
                {
                    // When offline, no loader is shown and nothing is sent.
                    Activity.ShowConnectionRequiredAlert(true, true);
                }
            }

            if (canGoBack)
            {
                // Popping the fragment waits until the success popup is dismissed.
                Activity.ShowSuccessPopup(@"Votre mot de passe a été modifié", dismissCallback: () => NavigationController.PopFragment());
            }
            if(validated) this.HideLoader();
        }
    }
}
