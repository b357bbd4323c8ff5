/*
 * Login form fragment hosted by a LoginActivityBase. RetrieveViews finds the views through
 * resource ids that the subclass supplies, wires the four buttons and prefills the email field
 * from the "UserEmail" preference. PrepareBindings binds the email and password fields to the view
 * model's Login and Password. It reads the fields set by RetrieveViews and the view model set by
 * CreateViewModel, so it relies on both having run first. TryConnect validates the input, checks
 * connectivity, calls the view model and then either shows the server's error or sets the current
 * user.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Brivilor.Core;
using Brivilor.Core.Services.Authentication;
using Brivilor.Core.ViewModels.Authentication;
using Brivilor.Droid.Core.Binders;
using Brivilor.Droid.Core.Extensions;
using Brivilor.Droid.Core.UI.Controls;
using Brivilor.Droid.Core.UI.Extensions;

namespace Brivilor.Droid.Core.Activities.Authentication
{
    public abstract class LoginAuthentFragmentBase : FragmentBase
    {
        private TextView _lblError;

        /// <summary>
        /// Hides the base Activity with a typed cast. It is null when the host is any other kind of
        /// activity, which is why the button handlers call it through ?..
        /// </summary>
        public new LoginActivityBase Activity { get { return base.Activity as LoginActivityBase; } }
        public LoginViewModel ViewModel { get; set; }

        private EditText _txbEmail;
        private EditText _txbPassword;

        private ProgressBar _loaderIndicator;

        #region Abstracts

        protected abstract int ResourceIdBtnConnect { get; }
        protected abstract int ResourceIdBtnLost { get; }
        protected abstract int ResourceIdBtnShowRegister { get; }
        protected abstract int ResourceIdBtnShowLogin { get; }
        protected abstract int ResourceIdTxbEmail { get; }
        protected abstract int ResourceIdTxbPassword { get; }
        protected abstract int ResourceIdLblError { get; }
        protected abstract int ResourceIdLoaderIndicator { get; }

        #endregion

        protected override void RetrieveViews(View rootView)
        {
            rootView.FindViewById<FontButton>(ResourceIdBtnConnect).Click += async (s, e) =>
            {
                await this.TryConnect();
            };
            rootView.FindViewById<FontButton>(ResourceIdBtnLost).Click += (s, e) =>
            {
                this.Activity?.ShowLostForm();
            };
            rootView.FindViewById<FontButton>(ResourceIdBtnShowRegister).Click += (s, e) =>
            {
                this.Activity?.ShowRegistrationForm();
            };

            rootView.FindViewById<FontButton>(ResourceIdBtnShowLogin).Click += (s, e) =>
            {
                this.Activity?.ShowLoginForm();
            };

            this._txbEmail = rootView.FindViewById<EditText>(ResourceIdTxbEmail);
            // The email field is prefilled with the saved email, or left empty when none is
            // stored.
            this._txbEmail.Text = App.Current.PreferencesManager.GetValue("UserEmail", string.Empty);
            this._txbPassword = rootView.FindViewById<EditText>(ResourceIdTxbPassword);

            this._lblError = rootView.FindViewById<TextView>(ResourceIdLblError);
            // The error label and the loader start hidden until a connection attempt needs them.
            this._lblError.FadeOut(null, false);

            this._loaderIndicator = rootView.FindViewById<ProgressBar>(ResourceIdLoaderIndicator);
            this._loaderIndicator.FadeOut(null, false);
        }

        protected override void CreateViewModel()
        {
            this.ViewModel = App.Current.CreateViewModel<LoginViewModel>();
        }

        protected override IEnumerable<IAndroidFieldBinder> PrepareBindings()
        {
            var viewModel = this.ViewModel;

            return new IAndroidFieldBinder[] {
                viewModel.TextFieldBinder(this._txbEmail, m => m.Login),
                viewModel.TextFieldBinder(this._txbPassword, m => m.Password)
            };
        }

        private async Task TryConnect()
        {
            // Clears the message from a previous failed attempt before trying again.
            this._lblError.FadeOut(null, false);
            this.CloseKeyboard();

            // If either check fails, the attempt ends before any network call or loader.
            if (!this.ValidateBindings()) return;
            if (!this.ViewModel.Validate(true)) return;

            // When offline, an alert is shown and the method returns before the loader appears, so
            // there is nothing to hide.
            if (!App.Current.IsOnline)
            {
                Activity.ShowConnectionRequiredAlert(true, true);
                return;
            }

            // The loader stays up until one of the exit paths below hides it.
            Activity.ShowLoader("Connexion", true, true, false);
            var answer = await ViewModel.TryConnect();
            // On a failed response, the loader is removed and the response's Message is faded into
            // the error label.
            if (!answer.IsSuccessStatusCode)
            {
                Activity.HideLoader();
                _lblError.Text = answer.Message;
                _lblError.FadeIn(null, true);
                return;
            }

            var user = answer.Content;
            // The user becomes current even when the email is unconfirmed. EmailConfirmed is
            // passed as the flag.
            App.Current.SetCurrentUser(user, user.EmailConfirmed);

            // An unconfirmed user is then sent to the screen for resending the validation email.
            if (!user.EmailConfirmed)
            {
                Activity.ShowResendValidationEmail();                         
            }

            Activity.HideLoader();
        }
    }
}
