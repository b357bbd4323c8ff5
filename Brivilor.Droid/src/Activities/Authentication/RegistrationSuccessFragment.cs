/*
 * Page that ShowRegistrationSuccess shows after a registration, with buttons to resend the
 * validation email, try to connect or go back to login; it only supplies ids.
 */
using Brivilor.Droid.Core.Activities.Authentication;

namespace Brivilor.Droid.Activities.Authentication
{
    public class RegistrationSuccessFragment : RegistrationSuccessFragmentBase
    {
        protected override int ResourceLayoutId => Resource.Layout.fragment_registration_success;

        protected override int ResourceIdBtnResendValidation => Resource.Id.btnResendValidation;
        protected override int ResourceIdBtnTryConnect => Resource.Id.btnTryConnect;
        protected override int ResourceIdBtnShowLogin => Resource.Id.btnShowLogin;
    }
}
