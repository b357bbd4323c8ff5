using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Brivilor.Core;
using Brivilor.Core.ViewModels.Authentication;
using Brivilor.Droid.Core.Activities.Authentication;
using Brivilor.Droid.Core.Extensions;
using Brivilor.Droid.Core.UI;

namespace Brivilor.Droid.Activities.Authentication
{
    /// <summary>
    /// Sign-in screen opened by MainActivity: a welcome page, then the login, register, lost
    /// password and validation forms, each a fragment shown in the same container.
    /// </summary>
    [Activity(Theme = "@style/Theme.App", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize, WindowSoftInputMode = SoftInput.AdjustResize)]
    public class LoginActivityBrivilor : LoginActivityBase
    {
        public override int ResourceIdFragmentContainer => Resource.Id.loginFragmentContainer;

        protected override int ResourceLayoutId => Resource.Layout.activity_login;

        protected override int ResourceIdLoaderView => Resource.Id.loaderView;

        protected override int ResourceIdAlertPanel => Android.Resource.Id.Content;

        public ExternalLoginViewModel ExternalLoginViewModel { get; }

        public LoginActivityBrivilor()
        {
            ExternalLoginViewModel = BrivilorDroidApp.Current.CreateViewModel<ExternalLoginViewModel>();
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            this.ShowFragment<WelcomeScreenFragment>(false);
        }

        public override void ShowLoginForm()
        {
            this.ShowFragment<LoginAuthentFragment>();
        }

        public override void ShowLostForm()
        {
            this.ShowFragment<SendForgottenPasswordFragment>();
        }

        public override void ShowRegistrationSuccess()
        {
            this.ShowFragment<RegistrationSuccessFragment>();
        }

        public override void ShowResendValidationEmail()
        {
            this.ShowFragment<ResendValidationEmailFragment>();
        }

        public override void ShowRegistrationForm()
        {
            this.ShowFragment<LoginRegisterFragment>();
        }

        public Task LoginWithFacebook() => LoginWithProvider("Facebook");

        public Task LoginWithGoogle() => LoginWithProvider("Google");

        public Task LoginWithApple() => LoginWithProvider("Apple");

        /// <summary>
        /// Opens the provider's sign-in page in the browser; its answer comes back through the
        /// app's OAuth redirect (GoogleAuthInterceptor) to CompleteExternalLogin.
        /// </summary>
        private Task LoginWithProvider(string provider)
        {
            if (!App.Current.IsOnline)
            {
                this.ShowConnectionRequiredAlert();
                return Task.CompletedTask;
            }

            try
            {
                var url = ExternalLoginViewModel.GetProviderRedirectUrl("droid", provider);
                StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse(url)));
            }
            catch (Exception ex)
            {
                App.Current.LogError(ex);
                this.ShowErrorPopup(ex.Message);
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// The redirect carries the app's tokens (access_token, refresh_token), or, for Apple, the
        /// answer that the server exchanges for them. A failure leaves this screen open with the
        /// error; a success makes the user current, which closes this screen.
        /// </summary>
        public async Task CompleteExternalLogin(Dictionary<string, string> redirectParameters)
        {
            this.ShowLoader("Connexion");
            try
            {
                if (redirectParameters.TryGetValue("access_token", out var accessToken))
                {
                    redirectParameters.TryGetValue("refresh_token", out var refreshToken);
                    ExternalLoginViewModel.Login(accessToken, refreshToken);
                }
                else
                {
                    var response = await ExternalLoginViewModel.LoginAppleUser(redirectParameters.ToDictionary(p => p.Key, p => (object)p.Value));
                    if (!response.IsSuccessStatusCode || !response.Content)
                    {
                        throw new Exception(response.Message);
                    }
                    App.Current.SetCurrentUser(App.Current.User, true);
                }
            }
            catch (Exception ex)
            {
                App.Current.LogError(ex);
                this.ShowErrorPopup(ex.Message);
            }
            this.HideLoader();
        }
    }
}
