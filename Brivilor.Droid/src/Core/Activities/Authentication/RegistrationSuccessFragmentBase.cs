/*
 * Shows the confirmation screen after registration. It has no input fields: PrepareBindings
 * returns null, and its three buttons hand control to the host LoginActivityBase to try
 * connecting, return to the login form, or open the resend-validation form. Only the loader and
 * these buttons are looked up, the loader by the shared id and the buttons by ids from the
 * subclass.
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

namespace Brivilor.Droid.Core.Activities.Authentication
{
    /// <summary>
    /// Subclasses give the ids of their try-connect, show-login and resend-validation buttons.
    /// </summary>
    public abstract class RegistrationSuccessFragmentBase : FragmentBase
    {
        #region Views attributes

        #region Common

        private ProgressBar _loaderIndicator;

        #endregion

        #region RegistrationSuccess

        private Button _btnTryConnect;

        private Button _btnShowLogin;

        private Button _btnResendValidationMail;

        #endregion

        #endregion

        #region Resource Ids

        #region RegistrationSuccess

        protected abstract int ResourceIdBtnResendValidation { get; }

        protected abstract int ResourceIdBtnTryConnect { get; }

        protected abstract int ResourceIdBtnShowLogin { get; }

        #endregion

        #endregion

        #region Properties

        /// <summary>
        /// Null when the host is not a LoginActivityBase. The handlers below call it without a null
        /// check.
        /// </summary>
        public LoginActivityBase Activity => base.Activity as LoginActivityBase;

        public RegistrationSuccessViewModel ViewModel { get; set; }

        #endregion

        #region Methods

        protected override void RetrieveViews(View rootView)
        {
            _loaderIndicator = rootView.FindViewById<ProgressBar>(Resource.Id.loaderIndicator);
            // The loader starts hidden, because nothing on this screen sends a request itself.
            _loaderIndicator.FadeOut(null, false);

            _btnTryConnect = rootView.FindViewById<Droid.Core.UI.Controls.FontButton>(ResourceIdBtnTryConnect);
            // TryConnect is awaited inside the handler, so this fragment sees the host's
            // connection attempt through to its end.
            _btnTryConnect.Click += async (sender, e) => await Activity.TryConnect();

            _btnShowLogin = rootView.FindViewById<Droid.Core.UI.Controls.FontButton>(ResourceIdBtnShowLogin);
            _btnShowLogin.Click += (sender, e) => Activity.ShowLoginForm();

            _btnResendValidationMail = rootView.FindViewById<Button>(ResourceIdBtnResendValidation);
            _btnResendValidationMail.Click += (sender, e) => Activity.ShowResendValidationEmail();
        }

        protected override void CreateViewModel()
        {
            ViewModel = App.Current.CreateViewModel<RegistrationSuccessViewModel>();
        }

        protected override IEnumerable<IAndroidFieldBinder> PrepareBindings()
        {
            // Nothing on this screen is edited, so no bindings are returned.
            return null;
        }
        #endregion
    }
}
