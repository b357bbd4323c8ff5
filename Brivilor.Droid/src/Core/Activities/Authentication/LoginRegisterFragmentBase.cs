/*
 * Runs the registration form shown inside a LoginActivityBase host. Subclasses supply the layout
 * ids, and the base finds the views, wires the buttons and binds the email, first name, last name
 * and password fields to a RegisterViewModel. PrepareBindings reads both the text fields and
 * ViewModel, so RetrieveViews and CreateViewModel must have run before it. A register click hides
 * any old error, checks the bindings and connectivity, sends the request through the view model,
 * and then either stores the returned user and shows the success screen or shows the server
 * message.
 */
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using Brivilor.Core;
using Brivilor.Core.ViewModels.Authentication;
using Brivilor.Droid.Core.Binders;
using Brivilor.Droid.Core.Extensions;
using Brivilor.Droid.Core.UI.Extensions;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Brivilor.Droid.Core.Activities.Authentication
{
    /// <summary>
    /// Subclasses set only the resource ids of their own layout. The loader is the exception and is
    /// always looked up by the shared Resource.Id.loaderIndicator.
    /// </summary>
    public abstract class LoginRegisterFragmentBase : FragmentBase
    {
        #region Views attributes

        /// <summary>
        /// Hidden when views are retrieved and at the start of each attempt, and shown only with
        /// the message from a failed registration.
        /// </summary>
        private TextView _lblError;

        private ProgressBar _loaderIndicator;

        private EditText _txbEmail;

        private EditText _txbFirstname;

        private EditText _txbLastname;

        private EditText _txbPassword;

        #endregion

        #region Resource Ids

        protected abstract int ResourceIdLblError { get; }

        protected abstract int ResourceIdTxbEmail { get; }

        protected abstract int ResourceIdTxbFirstname { get; }

        protected abstract int ResourceIdTxbLastname { get; }

        protected abstract int ResourceIdTxbPassword { get; }

        protected abstract int ResourceIdBtnShowRegister { get; }

        protected abstract int ResourceIdBtnShowLogin { get; }

        protected abstract int ResourceIdBtnRegister { get; }

        #endregion

        #region Properties

        /// <summary>
        /// The cast yields null when the host is not a LoginActivityBase. The navigation handlers
        /// use ?. so they do nothing in that case.
        /// </summary>
        public LoginActivityBase Activity => base.Activity as LoginActivityBase;

        public RegisterViewModel ViewModel { get; set; }

        #endregion

        #region Methods

        protected override void RetrieveViews(View rootView)
        {
            _lblError = rootView.FindViewById<TextView>(ResourceIdLblError);
            // The error label and the loader start hidden, so a fresh form shows no stale message
            // or spinner.
            _lblError.FadeOut(null, false);

            _loaderIndicator = rootView.FindViewById<ProgressBar>(Resource.Id.loaderIndicator);
            _loaderIndicator.FadeOut(null, false);

            _txbEmail = rootView.FindViewById<EditText>(ResourceIdTxbEmail);
            _txbFirstname = rootView.FindViewById<EditText>(ResourceIdTxbFirstname);
            _txbLastname = rootView.FindViewById<EditText>(ResourceIdTxbLastname);
            _txbPassword = rootView.FindViewById<EditText>(ResourceIdTxbPassword);

            // The button at ResourceIdBtnShowLogin sends the host back to its login form, and the
            // one at ResourceIdBtnShowRegister opens the registration form.
            var btnShowSubscriptionForm = rootView.FindViewById<Droid.Core.UI.Controls.FontButton>(ResourceIdBtnShowLogin);
            btnShowSubscriptionForm.Click += (s, e) => Activity?.ShowLoginForm();

            var btnShowSubscribe = rootView.FindViewById<Droid.Core.UI.Controls.FontButton>(ResourceIdBtnShowRegister);
            btnShowSubscribe.Click += (s, e) => Activity?.ShowRegistrationForm();

            var btnRegister = rootView.FindViewById<Button>(ResourceIdBtnRegister);
            // The handler awaits TryRegister, so the loader and label updates after the request
            // run when the view model's task completes.
            btnRegister.Click += async (s, e) => await TryRegister();
        }

        protected override void CreateViewModel()
        {
            ViewModel = App.Current.CreateViewModel<RegisterViewModel>();
        }

        protected override IEnumerable<IAndroidFieldBinder> PrepareBindings()
        {
            var bindings = new[]
            {
                ViewModel.TextFieldBinder(_txbEmail, m => m.Email),
                ViewModel.TextFieldBinder(_txbFirstname, m => m.Firstname),
                ViewModel.TextFieldBinder(_txbLastname, m => m.Lastname),
                ViewModel.TextFieldBinder(_txbPassword, m => m.Password)
            };
            App.Current.LogDebug("++++ Initialize model complete in " + GetType().Name);
            return bindings;
        }

        /// <summary>
        /// Each step returns early when it fails: the input checks and the online check come before
        /// the loader appears, so those exits never leave a spinner on screen.
        /// </summary>
        private async Task TryRegister()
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

            // Shown only after both checks pass, and hidden again on both branches below.
            Activity.ShowLoader();

            var response = await ViewModel.TryRegister();
            // Success needs both a success status and a non-null user. A success status with null
            // Content falls into the error branch.
            if (response.IsSuccessStatusCode && response.Content != null)
            {
                // The password is cleared from both the view model and the text field, so it is
                // not kept after the account exists.
                ViewModel.Password = string.Empty;
                _txbPassword.Text = string.Empty;
                App.Current.SetCurrentUser(response.Content, false);
                Activity.HideLoader();
                Activity?.ShowRegistrationSuccess();
            }
            else
            {
                // With no Message the label is set to an empty string and still fades in.
                var message = response?.Message ?? string.Empty;

                _lblError.Text = message;
                _lblError.FadeIn(null, true);
                Activity.HideLoader();
            }
        }
        #endregion
    }
}
