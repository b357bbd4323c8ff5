/*
 * Base class for the login activity. TryConnect awaits the app core's check of the current user. A
 * validated user is made the current user at once. Each other recognised result opens one of the
 * screens that a subclass supplies through the abstract Show methods.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Brivilor.Core;
using Brivilor.Core.Services.Authentication;
using Brivilor.Droid.Core.Extensions;

namespace Brivilor.Droid.Core.Activities.Authentication
{
    public abstract class LoginActivityBase : FragmentActivityBase
    {
        public async Task TryConnect()
        {
            var userCheck = await App.Current.CheckUser();
            switch (userCheck)
            {
                // The stored user passed the check, so it becomes the current user with true as
                // the second argument. The fragment passes its EmailConfirmed flag in that same
                // argument.
                case UserCheck.Validated:
                    var user = App.Current.User;
                    App.Current.SetCurrentUser(user, true);
                    break;

                case UserCheck.NotEmailValited:
                    this.ShowResendValidationEmail();
                    break;

                case UserCheck.NotValidated:
                    this.ShowRegistrationForm();
                    break;

                case UserCheck.NotRegistered:
                    this.ShowLoginForm();
                    break;

                // Any result not listed above leaves the screen unchanged.
                default:
                    break;
            }
        }

        public abstract void ShowLoginForm();

        public abstract void ShowLostForm();

        public abstract void ShowRegistrationSuccess();

        public abstract void ShowResendValidationEmail();

        public abstract void ShowRegistrationForm();
    }
}
