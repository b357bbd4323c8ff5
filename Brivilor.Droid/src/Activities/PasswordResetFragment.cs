/*
 * Collects a new password and its confirmation and binds both fields to the view model the
 * activity supplies. Save validates the fields and the model, checks connectivity, and then calls
 * TryResetPassword while a loader is shown. A successful HTTP response shows a success popup, and
 * dismissing it finishes the activity. Any other outcome shows an error popup with the response's
 * reason phrase or a default message.
 */
using Android.OS;
using Android.Views;
using Brivilor.Common.ViewModels;
using Brivilor.Droid.Core.Binders;
using Brivilor.Droid.Core.Extensions;
using Brivilor.Droid.Core.UI;
using Brivilor.Droid.Core.UI.Controls;
using Brivilor.Droid.Core.UI.Extensions;
using Refit;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Brivilor.Droid.Activities
{
    public class PasswordResetFragment : Core.Activities.FragmentBase, ILoaderController
    {
        /// <summary>
        /// These fields are filled in RetrieveViews and read by PrepareBindings, so RetrieveViews
        /// must run first.
        /// </summary>
        FontEditText _txbPassword, _txbPasswordConfirmation;
        View _loaderView;

        protected override int ResourceLayoutId => Resource.Layout.f_reset_password;

        public bool ShouldShowLoader { get; set; }

        /// <summary>
        /// The view is looked up from the fragment's view on first access and then cached.
        /// </summary>
        public View LoaderView => this._loaderView ?? (this._loaderView = this.View.FindViewById(Resource.Id.ActivityWaitingView));
        public PasswordResetViewModel ViewModel { get; set; }

        protected override void RetrieveViews(View rootView)
        {
            rootView.FindViewById<FontButton>(Resource.Id.btnSave).Click += async (s, e) => await this.Save();

            this._txbPassword = rootView.FindViewById<FontEditText>(Resource.Id.txb_Password);
            this._txbPasswordConfirmation = rootView.FindViewById<FontEditText>(Resource.Id.txb_Password_Confirmation);
        }

        protected override IEnumerable<IAndroidFieldBinder> PrepareBindings()
        {
            return new[]
            {
                this.ViewModel.TextFieldBinder<PasswordResetViewModel, string, FontEditText>(this._txbPassword, m => m.Password),
                this.ViewModel.TextFieldBinder<PasswordResetViewModel, string, FontEditText>(this._txbPasswordConfirmation, m => m.PasswordConfirmation)
            };
        }

        async Task Save()
        {
            var hasBeenUpdated = false;
            var validated = false;

            this.CloseKeyboard();

            // Because of &&, the view model's Validate(true) runs only when the field bindings
            // validate.
            if (this.ValidateBindings() && this.ViewModel.Validate(true))
            {
                if (BrivilorDroidApp.Current.IsOnline)
                {
                    // This flag records that the loader was shown, so it is hidden at the end
                    // whether or not the reset succeeded.
                    validated = true;

                    this.ShowLoader();
                    var response = await this.ViewModel.TryResetPassword();

                    // A null response counts as a failure, as does any non-success status code.
                    hasBeenUpdated = response?.IsSuccessStatusCode ?? false;
                    if (!hasBeenUpdated)
                    {
                        this.Activity.ShowErrorPopup($"{ response?.ReasonPhrase ?? "Votre mot de passe n'a pas été modifié"}");
                    }
                }
                else
                    this.Activity.ShowConnectionRequiredAlert();
            }

            if (hasBeenUpdated)
            {
                this.Activity.ShowSuccessPopup($"Votre mot de passe a été modifié", dismissCallback: () =>
                {
                    this.Activity.Finish();
                });
            }

            if (validated)
            {
                this.HideLoader();
            }

        }
    }
}
