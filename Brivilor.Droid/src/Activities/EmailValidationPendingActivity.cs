/*
 * Runs an e-mail validation request once the screen appears and then swaps in a success or error
 * fragment. The view model is built in the constructor, the loader with "Validation en cours..."
 * shows at creation, and OnViewDidAppeared starts TryValidateEmail in the background. That method
 * calls the server only when the view model validates and the device is online; offline it shows
 * the connection alert instead. Any outcome other than a successful HTTP response ends on the
 * error fragment, and the loader is hidden on the main thread before either fragment is shown.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using Brivilor.Common.ViewModels.Detail;
using Brivilor.Core.Helpers;
using Brivilor.Droid.Core.Activities;
using Brivilor.Droid.Core.Extensions;
using Brivilor.Droid.Core.Helpers;
using Brivilor.Droid.Core.UI;
using Brivilor.Droid.Core.UI.Controls;
using Refit;
using System;
using System.Threading.Tasks;

namespace Brivilor.Droid.Activities
{
    [Activity(Theme = "@style/Theme.App", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize, WindowSoftInputMode = SoftInput.AdjustPan)]
    public class EmailValidationPendingActivity : FragmentActivityBase
    {
        public override int ResourceIdFragmentContainer => Resource.Id.fragmentContainer;
        protected override int ResourceLayoutId => Resource.Layout.ActivityEmailValidationPending;
        protected override int ResourceIdLoaderView => Resource.Id.loader;
        protected override int ResourceIdAlertPanel => Android.Resource.Id.Content;

        public EmailValidationViewModel ViewModel { get; }

        public EmailValidationPendingActivity()
        {
            ViewModel = BrivilorDroidApp.Current.CreateViewModel<EmailValidationViewModel>();
        }
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            this.ShowLoader("Validation en cours...");
        }

        public override void OnViewDidAppeared()
        {
            base.OnViewDidAppeared();

            TaskHelper.RunInBackground(async () =>
            {
                await TryValidateEmail();
            });
        }

        /// <summary>
        /// Example: invalid data or no network leaves sent false and leads to the error fragment; a
        /// null response or a 404 also gives false; a 200 resets the view model and leads to the
        /// success fragment.
        /// </summary>
        private async Task TryValidateEmail()
        {
            var sent = false;
            if (ViewModel.Validate())
            {
                if (BrivilorDroidApp.Current.IsOnline)
                {
                    var response = await ViewModel.TryValidateEmail();
                    sent = response?.IsSuccessStatusCode ?? false;
                }
                else
                    this.InvokeOnMainThread(() =>
                    {
                        this.ShowConnectionRequiredAlert(true);
                    });
            }
            // Reset runs on the background thread, only after a success and before the screen
            // switches.
            if (sent)
                ViewModel.Reset();

            this.InvokeOnMainThread(() =>
            {
                this.HideLoader();

                if (sent)
                    this.ShowFragment<EmailValidationSuccessFragment>(true);
                else
                    this.ShowFragment<EmailValidationErrorFragment>(true);
            });
        }
    }
}
