/*
 * Runs the forgotten-password form. The user enters an email, and the view model asks for a reset
 * email. The email field is bound to the view model's EMail and is also filled from it, so an
 * address already on the view model appears in the field. The send button runs
 * SendForgottenPasswordEmail, which checks the binding and connectivity, shows the host's loader,
 * awaits the request, and then either shows the server error or confirms and returns to the login
 * form. The show-login button switches the host back directly.
 */
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using Brivilor.Core;
using Brivilor.Core.ViewModels.Authentication;
using Brivilor.Droid.Core.Binders;
using Brivilor.Droid.Core.Extensions;
using Brivilor.Droid.Core.UI.Extensions;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Brivilor.Droid.Core.Activities.Authentication
{
    /// <summary>
    /// Subclasses give the ids of the email field, send button, show-login button, error label and
    /// loader.
    /// </summary>
    public abstract class SendForgottenPasswordFragmentBase : FragmentBase
    {
        #region Views attributes

        private TextView _lblError;

        private EditText _txbEmail;

        private ProgressBar _loaderIndicator;

        private Button _btnShowLogin;
        
        private Button _btnResendValidationMail;

        #endregion

        #region Resource Ids

        protected abstract int ResourceIdTxbEmail { get; }

        protected abstract int ResourceIdBtnSendForgottenPasswordEmail { get; }

        protected abstract int ResourceIdBtnShowLogin { get; }

        protected abstract int ResourceIdLblError { get; }

        protected abstract int ResourceIdLoaderIndicator { get; }

        #endregion

        #region Properties

        /// <summary>
        /// Null when the host is not a LoginActivityBase. The handlers and
        /// SendForgottenPasswordEmail call it without a null check.
        /// </summary>
        public LoginActivityBase Activity => base.Activity as LoginActivityBase;

        public SendForgottenPasswordViewModel ViewModel { get; set; }

        #endregion

        #region Methods

        protected override void RetrieveViews(View rootView)
        {
            _txbEmail = rootView.FindViewById<EditText>(ResourceIdTxbEmail);
             
            _loaderIndicator = rootView.FindViewById<ProgressBar>(Resource.Id.loaderIndicator);
            _loaderIndicator.FadeOut(null, false);

            // The button at ResourceIdBtnSendForgottenPasswordEmail is kept in
            // _btnResendValidationMail, and its click starts the reset request.
            _btnResendValidationMail = rootView.FindViewById<Button>(ResourceIdBtnSendForgottenPasswordEmail);
            _btnResendValidationMail.Click += async (sender, e) => await SendForgottenPasswordEmail();

            _btnShowLogin = rootView.FindViewById<Droid.Core.UI.Controls.FontButton>(ResourceIdBtnShowLogin);
            _btnShowLogin.Click += (sender, e) => Activity.ShowLoginForm();

            _lblError = rootView.FindViewById<TextView>(ResourceIdLblError);
            _lblError.FadeOut(null, false);

            // This replaces the loader found by the shared id with the one at the subclass id, and
            // hides it too.
            _loaderIndicator = rootView.FindViewById<ProgressBar>(ResourceIdLoaderIndicator);
            _loaderIndicator.FadeOut(null, false);
        }

        protected override void CreateViewModel()
        {
            ViewModel = App.Current.CreateViewModel<SendForgottenPasswordViewModel>();
        }

        /// <summary>
        /// Needs _txbEmail from RetrieveViews and ViewModel from CreateViewModel to be set already.
        /// </summary>
        protected override IEnumerable<IAndroidFieldBinder> PrepareBindings()
        {
            var bindings = new[]
            {
                ViewModel.TextFieldBinder(_txbEmail, m => m.EMail)
            };
            // Copies the view model's current EMail into the field after the binder is made. If
            // EMail already holds an address, the user sees it without typing.
            _txbEmail.Text = ViewModel.EMail;
            return bindings;
        }

        /// <summary>
        /// The error label is hidden and the keyboard closed before validation, so the invalid and
        /// offline exits leave a clean form with no loader.
        /// </summary>
        private async Task SendForgottenPasswordEmail()
        {
            _lblError.FadeOut(null, true);
            this.CloseKeyboard();

            if (!this.ValidateBindings())
                return;
            if (!App.Current.IsOnline)
            {
                Activity.ShowConnectionRequiredAlert();
                return;
            }
            // The host loader appears only once both checks pass, and each branch below hides it.
            Activity.ShowLoader("Envoie d'un e-mail");
            var response = await ViewModel.SendForgottentPasswordEmail();
            // Only the status code decides the outcome. On failure the message from the response
            // is shown in the error label.
            if (!response.IsSuccessStatusCode)
            {
                Activity.HideLoader();
                _lblError.Text = response.Message;
                _lblError.FadeIn(null, true);
            }
            else
            {
                // The confirmation popup comes first, then the switch to the login form, and the
                // loader is hidden last.
                Activity.ShowSuccessPopup("Un mail de réinitialisation de mot de passe vous a été envoyé");
                Activity.ShowLoginForm();
                Activity.HideLoader();
            }
        }
        #endregion
    }
}
