/*
 * Registration form that LoginActivityBrivilor.ShowRegistrationForm shows in the same container as
 * the login form; it names its layout and view ids for LoginRegisterFragmentBase to use.
 */
using Brivilor.Droid.Core.Activities.Authentication;

namespace Brivilor.Droid.Activities.Authentication
{
    public class LoginRegisterFragment : LoginRegisterFragmentBase
    {
        protected override int ResourceLayoutId => Resource.Layout.fragment_login_register;

        protected override int ResourceIdLblError => Resource.Id.lblError;
        /// <summary>
        /// The email, first name, last name and password boxes are the form's fields; unlike the
        /// login form, no loader indicator id is given here.
        /// </summary>
        protected override int ResourceIdTxbEmail => Resource.Id.txbEmail;
        protected override int ResourceIdTxbFirstname => Resource.Id.txbFirstname;
        protected override int ResourceIdTxbLastname => Resource.Id.txbLastname;
        protected override int ResourceIdTxbPassword => Resource.Id.txbPassword;
        protected override int ResourceIdBtnShowRegister => Resource.Id.btnShowRegister;
        protected override int ResourceIdBtnShowLogin => Resource.Id.btnShowLogin;
        protected override int ResourceIdBtnRegister => Resource.Id.btnRegister;
    }
}
