/*
 * Login form that LoginActivityBrivilor.ShowLoginForm puts in its fragment container; this class
 * only names the layout and the ids of its views, which LoginAuthentFragmentBase reads.
 */
using Brivilor.Droid.Core.Activities.Authentication;

namespace Brivilor.Droid.Activities.Authentication
{
    public class LoginAuthentFragment : LoginAuthentFragmentBase
    {
        protected override int ResourceLayoutId => Resource.Layout.fragment_login_authent;

        protected override int ResourceIdBtnConnect => Resource.Id.btnConnect;
        protected override int ResourceIdBtnLost => Resource.Id.btnLost;
        /// <summary>
        /// Both switch buttons are given, the register one and the login one, with the same ids as
        /// in LoginRegisterFragment's layout.
        /// </summary>
        protected override int ResourceIdBtnShowRegister => Resource.Id.btnShowRegister;
        protected override int ResourceIdBtnShowLogin => Resource.Id.btnShowLogin;
        protected override int ResourceIdTxbEmail => Resource.Id.txbEmail;
        protected override int ResourceIdTxbPassword => Resource.Id.txbPassword;
        protected override int ResourceIdLblError => Resource.Id.lblError;
        protected override int ResourceIdLoaderIndicator => Resource.Id.loaderIndicator;
    }
}
