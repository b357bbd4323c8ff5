/*
 * Form for asking for the validation email again, opened by ShowResendValidationEmail; it supplies
 * its layout and view ids to ResendValidationEmailFragmentBase.
 */
using Brivilor.Droid.Core.Activities.Authentication;

namespace Brivilor.Droid.Activities.Authentication
{
    public class ResendValidationEmailFragment : ResendValidationEmailFragmentBase
    {
        protected override int ResourceLayoutId => Resource.Layout.fragment_resend_validation_email;

        /// <summary>
        /// It reuses the btnResendValidation and btnTryConnect ids of the success page, and adds an
        /// email box, an error label and a loader.
        /// </summary>
        protected override int ResourceIdTxbEmail => Resource.Id.txbEmail;
        protected override int ResourceIdBtnResendValidation => Resource.Id.btnResendValidation;
        protected override int ResourceIdBtnTryConnect => Resource.Id.btnTryConnect;
        protected override int ResourceIdBtnShowLogin => Resource.Id.btnShowLogin;
        protected override int ResourceIdLblError => Resource.Id.lblError;
        protected override int ResourceIdLoaderIndicator => Resource.Id.loaderIndicator;
    }
}
