/*
 * Base main activity that pairs a splash activity S with a login activity L. OnCreate subscribes
 * to the app core's user and network events and launches the splash with a handler. When the
 * splash reports it has loaded, the handler builds the UI and tells the splash to hide; when the
 * splash aborts, it finishes this activity. Logout and unauthorized responses lead to the login
 * activity. _loginActivity and _blockLoginPopup let ShowLoginScreen open only one login screen
 * until CloseLoginScreen resets them. OnDestroy removes the event handlers that OnCreate added.
 */
using System;
using System.Net;
using System.Net.Http;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Util;
using Android.Views;

using Brivilor.Core;
using Brivilor.Core.Models.Authentication;
using Brivilor.Droid.Core.Activities.Authentication;
using Brivilor.Droid.Core.Extensions;
using Brivilor.Droid.Core.Helpers;
using Brivilor.Droid.Core.UI.Controls;

namespace Brivilor.Droid.Core.Activities
{
    public abstract class MainActivityBase<S, L> : FragmentActivityBase
        where S : SplashActivityBase
        where L : LoginActivityBase
    {
        /// <summary>
        /// _blockLoginPopup stays true from the launch of the login activity until
        /// CloseLoginScreen. _loginActivity holds the instance once it reports its creation.
        /// </summary>
        protected bool _loginLaunched = false;
        protected bool _blockLoginPopup = false;
        protected L _loginActivity = null;

        protected abstract void InitializeUI();
        protected abstract void OnUserLoggedIn(object sender, IUser user);

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            this.RequestedOrientation = Android.Content.PM.ScreenOrientation.Portrait;

            Brivilor.Core.App.Current.UserLoggedIn += OnUserLoggedIn;
            Brivilor.Core.App.Current.UserLoggedOut += OnUserLoggedOut;
            Brivilor.Core.App.Current.NetworkRequired += OnNetworkRequired;
            Brivilor.Core.App.Current.NetworkRequestFailed += OnNetworkRequestFailed;

            // The splash stays up at least 1000 ms. SplashActivityBase waits out the remainder
            // before it reports loaded.
            int SplashScreenMinDuration = 1000;
            // Filled by the onCreated callback with the splash's own handler once the splash
            // activity exists. It stays null until then, which is why it is used through ?..
            Handler splashHandler = null;
            SplashActivityBase.Show<S>(this, new Handler((msg) =>
            {
                Brivilor.Core.App.Current.LogDebug($"msg_sp received {msg.What}");
                switch (msg.What)
                {
                    case SplashActivityBase.SPLASH_LOADED:
                        InitializeUI();
                        splashHandler?.SendEmptyMessage(SplashActivityBase.HIDE_SPLASH);
                        break;

                    case SplashActivityBase.ABORT_SPLASH:
                        this.Finish();
                        break;
                }
            }), TimeSpan.FromMilliseconds(SplashScreenMinDuration), activity => splashHandler = (activity as SplashActivityBase)?.SplashHandler);
        }

        protected override void OnDestroy()
        {
            // Unsubscribing the same handlers stops the app core's events from calling into a
            // destroyed activity.
            Brivilor.Core.App.Current.UserLoggedIn -= OnUserLoggedIn;
            Brivilor.Core.App.Current.UserLoggedOut -= OnUserLoggedOut;
            Brivilor.Core.App.Current.NetworkRequired -= OnNetworkRequired;
            Brivilor.Core.App.Current.NetworkRequestFailed -= OnNetworkRequestFailed;

            base.OnDestroy();
        }

        protected override void OnRestart()
        {
            base.OnRestart();
        }

        protected override void OnRestoreInstanceState(Bundle savedInstanceState)
        {
            base.OnRestoreInstanceState(savedInstanceState);
        }

        protected override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
        }

        protected virtual void OnUserLoggedOut(object sender, IUser user)
        {
            // The event may come from a non-UI thread, so the login screen is opened on the main
            // thread.
            this.InvokeOnMainThread(() =>
            {
                ShowLoginScreen(true);
            });
        }

        protected void OnNetworkRequired(object sender, EventArgs e)
        {
            this.InvokeOnMainThread(() => { this.ShowConnectionRequiredAlert<MainActivityBase<S, L>>(true, true); });
        }

        private void OnNetworkRequestFailed(HttpRequestMessage request, HttpResponseMessage response)
        {
            // Only a 401 response clears the current user. Every other status is ignored here.
            if (response?.StatusCode == HttpStatusCode.Unauthorized)
            {
                App.Current.LogInfo("Unauthorized status code received, login out !");
                App.Current.SetCurrentUser(null, true);
            }
        }

        public void ShowLoginScreen(bool animated, Action callback = null)
        {
            // Returns without doing anything while a login screen exists or is being launched.
            if (_loginActivity != null || _blockLoginPopup)
                return;

            // The flags are set before the activity starts, so repeated logout events during the
            // launch do not open a second login screen.
            _blockLoginPopup = true;
            _loginLaunched = true;

            var type = typeof(L);
            var intent = new Intent(this, type);
            // The callback is registered before StartActivity so that it is in place when the new
            // login activity reports itself. It stores that instance and then runs the caller's
            // callback.
            NavigationBridge.FinishedNavigating = (activity) => {
                _loginActivity = activity as L;
                callback?.Invoke();
            };
            StartActivity(intent);
        }

        protected void CloseLoginScreen()
        {
            // Finishes the login activity if there is one and clears both guards, so a later
            // ShowLoginScreen can open a new one.
            _loginActivity?.Finish();
            _loginActivity = null;
            _blockLoginPopup = false;
        }

        public View GetLoaderView()
        {
            return FindViewById(ResourceIdLoaderView);
        }
    }
}
