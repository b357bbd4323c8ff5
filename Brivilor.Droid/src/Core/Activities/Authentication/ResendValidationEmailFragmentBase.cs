/*
 * Runs the form that asks again for the account validation email. RetrieveViews finds the email
 * field, error label, loader and three buttons: the resend button calls ResendValidationEmail, and
 * the other two hand control to the host LoginActivityBase. ResendValidationEmail checks the
 * bindings and connectivity, shows the loader, and awaits the view model's request. On failure it
 * shows the server message; on success it shows a confirmation popup and returns the host to the
 * login form.
 */
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using Brivilor.Core;
using Brivilor.Core.ViewModels.Authentication;
using Brivilor.Droid.Core.Binders;
using Brivilor.Droid.Core.Extensions;
using Brivilor.Droid.Core.UI.Extensions;
using System.Threading.Tasks;

namespace Brivilor.Droid.Core.Activities.Authentication
{
    /// <summary>
    /// Subclasses supply the ids of the email field, error label, loader and buttons.
    /// </summary>
    public abstract class ResendValidationEmailFragmentBase : FragmentBase
    {
        #region Views attributes

        private TextView _lblError;

        private EditText _txbEmail;

        private ProgressBar _loaderIndicator;

        private Button _btnTryConnect;

        private Button _btnShowLogin;

        private Button _btnResendValidationMail;

        #endregion

        #region Resource Ids

        protected abstract int ResourceIdTxbEmail { get; }

        protected abstract int ResourceIdBtnResendValidation { get; }

        protected abstract int ResourceIdBtnTryConnect { get; }

        protected abstract int ResourceIdBtnShowLogin { get; }

        protected abstract int ResourceIdLblError { get; }

        protected abstract int ResourceIdLoaderIndicator { get; }

        #endregion

        #region Properties

        /// <summary>
        /// Null when the host is not a LoginActivityBase. The handlers and ResendValidationEmail
        /// call it without a null check.
        /// </summary>
        public LoginActivityBase Activity => base.Activity as LoginActivityBase;

        public ResendValidationMailViewModel ViewModel { get; set; }

        #endregion

        #region Methods

        protected override void RetrieveViews(View rootView)
        {
            _txbEmail = rootView.FindViewById<EditText>(ResourceIdTxbEmail);

            _loaderIndicator = rootView.FindViewById<ProgressBar>(Resource.Id.loaderIndicator);
            // The loader starts hidden, and ResendValidationEmail shows progress through the
            // host's own loader.
            _loaderIndicator.FadeOut(null, false);

            _btnResendValidationMail = rootView.FindViewById<Button>(ResourceIdBtnResendValidation);
            _btnResendValidationMail.Click += async (sender, e) => await ResendValidationEmail();

            _btnTryConnect = rootView.FindViewById<Droid.Core.UI.Controls.FontButton>(ResourceIdBtnTryConnect);
            _btnTryConnect.Click += async (sender, e) => await Activity.TryConnect();

            _btnShowLogin = rootView.FindViewById<Droid.Core.UI.Controls.FontButton>(ResourceIdBtnShowLogin);
            _btnShowLogin.Click += (sender, e) => Activity.ShowLoginForm();

            _lblError = rootView.FindViewById<TextView>(ResourceIdLblError);
            _lblError.FadeOut(null, false);

            // This replaces the loader found by the shared id with the one at the subclass id.
            // Both are hidden on retrieval.
            _loaderIndicator = rootView.FindViewById<ProgressBar>(ResourceIdLoaderIndicator);
            _loaderIndicator.FadeOut(null, false);
        }

        protected override void CreateViewModel()
        {
            ViewModel = App.Current.CreateViewModel<ResendValidationMailViewModel>();
        }

        /// <summary>
        /// A click first hides any previous error and closes the keyboard, so a failed second
        /// attempt shows only the newest message.
        /// </summary>
        private async Task ResendValidationEmail()
        {
            _lblError.FadeOut(null, true);
            this.CloseKeyboard();
            // Returning here leaves the error label hidden and no loader shown.
            if (!this.ValidateBindings())
                return;
            if (!App.Current.IsOnline)
            {
                Activity.ShowConnectionRequiredAlert();
                return;
            }

            Activity.ShowLoader("Envoie d'un e-mail");
            var response = await ViewModel.ResendValidationEmail();
            // Only the status code decides the outcome. On failure the server message goes into
            // the label, which fades in after the loader is hidden.
            if (!response.IsSuccessStatusCode)
            {
                Activity.HideLoader();
                _lblError.Text = response.Message;
                _lblError.FadeIn(null, true);
            }
            else
            {
                // The popup comes first, then the switch to the login form, and the host loader is
                // hidden last.
                Activity.ShowSuccessPopup("Un mail d'activation vous a été envoyé");
                Activity.ShowLoginForm();
                Activity.HideLoader();
            }
        }
        #endregion
    }
}
