/*
 * Lost password form that ShowLostForm opens; it names its layout and the views
 * SendForgottenPasswordFragmentBase works with.
 */
using Brivilor.Droid.Core.Activities.Authentication;

namespace Brivilor.Droid.Activities.Authentication
{
    public class SendForgottenPasswordFragment : SendForgottenPasswordFragmentBase
    {
        protected override int ResourceLayoutId => Resource.Layout.fragment_send_forgotten_password;

        /// <summary>
        /// These are the same ids the other forms use for the email box, back-to-login button,
        /// error label and loader; only the send button's id is its own.
        /// </summary>
        protected override int ResourceIdTxbEmail => Resource.Id.txbEmail;
        protected override int ResourceIdBtnSendForgottenPasswordEmail => Resource.Id.btnSendForgottenPasswordEmail;
        protected override int ResourceIdBtnShowLogin => Resource.Id.btnShowLogin;
        protected override int ResourceIdLblError => Resource.Id.lblError;
        protected override int ResourceIdLoaderIndicator => Resource.Id.loaderIndicator;
    }
}
