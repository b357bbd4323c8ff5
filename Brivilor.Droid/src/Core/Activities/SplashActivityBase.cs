/*
 * Base splash activity shown over a parent activity. Two static handlers are shared across
 * instances: _parentHandler, set by Show, receives SPLASH_LOADED and ABORT_SPLASH; _splashHandler,
 * created in OnCreate, receives HIDE_SPLASH and CLOSE_SPLASH. Show stores the parent handler,
 * registers a NavigationBridge callback and starts the splash. OnCreate then builds the splash
 * handler and reports to the bridge. OnPostCreate waits out the rest of the minimum duration and
 * then either notifies the parent or, when there is none, starts MainActivityType itself. Because
 * the state is static, only one splash flow can be in progress at a time.
 */
using System;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Views;
using Android.OS;
using Android.Runtime;
using Android.Widget;

using Brivilor.Core.Helpers;
using Brivilor.Droid.Core.UI.Controls;
using Brivilor.Droid.Extensions;
using Brivilor.Droid.Core.Helpers;

namespace Brivilor.Droid.Core.Activities
{
    public abstract class SplashActivityBase : Activity
    {
        private static Handler _splashHandler;
        private static Handler _parentHandler;

        /// <summary>
        /// Message codes exchanged between the splash and the parent's handler.
        /// </summary>
        public const int SPLASH_LOADED = 600;
        public const int HIDE_SPLASH = 610;
        public const int CLOSE_SPLASH = 611;
        public const int ABORT_SPLASH = 699;

        /// <summary>
        /// Intent extra carrying the minimum display time in milliseconds as a double.
        /// </summary>
        public const string IntentMinDurationKey = "minDuration";

        protected ImageView _imgView;

        /// <summary>
        /// Ticks recorded at the start of OnCreate, used to work out how much of the minimum
        /// duration is left.
        /// </summary>
        protected long startTime;

        public Handler SplashHandler { get { return _splashHandler; } }

        protected abstract Type MainActivityType { get; }

        protected abstract int ResourceLayoutSplash { get; }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            startTime = DateTime.Now.Ticks;

            base.OnCreate(savedInstanceState);

            //Do not rotate
            RequestedOrientation = Android.Content.PM.ScreenOrientation.Portrait;

            // Errors from loading the layout are swallowed, so the splash continues without its
            // content.
            try
            {
                SetContentView(ResourceLayoutSplash);
            }
            catch (Exception)
            {
            }

            // CLOSE_SPLASH finishes the activity. HIDE_SPLASH calls Hide, which by default calls
            // Close, which posts CLOSE_SPLASH back to this same handler.
            _splashHandler = new Handler((msg) =>
            {
                if (msg.What == SplashActivityBase.CLOSE_SPLASH)
                {
                    Finish();
                    return;
                }

                if (msg.What == SplashActivityBase.HIDE_SPLASH)
                {
                    this.Hide();
                }
            });

            // Reports this instance to NavigationBridge. Show and MainActivityBase register their
            // callbacks there before starting the activity.
            NavigationBridge.OnNavigated(this);
        }

        protected override void OnStart()
        {
            base.OnStart();
        }

        public override void OnEnterAnimationComplete()
        {
            base.OnEnterAnimationComplete();
        }

        protected override void OnPostCreate(Bundle savedInstanceState)
        {
            base.OnPostCreate(savedInstanceState);

            var min = Intent.GetDoubleExtra(IntentMinDurationKey, 0);
            // Example: with a minimum of 1000 ms and 300 ms spent since OnCreate, the delay is 700
            // ms. If more time than the minimum has passed, the delay is negative and there is no
            // wait. Without the extra, the minimum is 0.
            var delay = Convert.ToInt32(min - TimeSpan.FromTicks(DateTime.Now.Ticks - startTime).TotalMilliseconds);

            TaskHelper.RunInBackground(async () => {
                if (delay > 0)
                await Task.Delay(delay);
                // Returns to the UI thread before messaging the parent handler or starting an
                // activity.
                RunOnUiThread(() => {
                    if (_parentHandler != null)
                        _parentHandler.SendEmptyMessage(SPLASH_LOADED);
                    else
                        StartMainActivity();
                });
            });
        }

        /// <summary>
        /// Used only when no parent handler exists. It starts the main activity with showSplash set
        /// to false.
        /// </summary>
        private async void StartMainActivity()
        {
            await Task.Run(() => {
                var intent = new Intent(this, MainActivityType);
                intent.PutExtra("showSplash", false);
                StartActivity(intent);
            });
        }

        public override bool OnKeyDown(Keycode keyCode, KeyEvent e)
        {
            // Back pressed while a parent is waiting sends ABORT_SPLASH, which makes
            // MainActivityBase finish. The key is still passed to the base handler.
            if (keyCode == Keycode.Back && _parentHandler != null)
            {
                _parentHandler.SendEmptyMessage(SplashActivityBase.ABORT_SPLASH);
            }

            return base.OnKeyDown(keyCode, e);
        }

        public static void Show<S>(Activity parentActivity, Handler handler, TimeSpan? minDuration = null, Action<S> onCreated = null)
            where S : SplashActivityBase
        {
            Intent intent = new Intent(parentActivity, typeof(S));
            intent.AddFlags(ActivityFlags.NoAnimation);
            // A missing minDuration is sent as 0, so there is no enforced wait.
            intent.PutExtra(IntentMinDurationKey, minDuration.HasValue ? minDuration.Value.TotalMilliseconds : 0);

            // Overwrites any earlier parent handler, since the field is static.
            _parentHandler = handler;
            NavigationBridge.FinishedNavigating = (activity) => {
                onCreated?.Invoke(activity as S);
            };
            parentActivity.StartActivity(intent);
        }

        public override void Finish()
        {
            Brivilor.Core.App.Current.LogDebug("Splash closed");
            // Clearing the parent handler keeps later back presses or loads from messaging a
            // parent that is no longer waiting.
            _parentHandler = null;
            base.Finish();
        }

        public virtual void Hide()
        {
            Brivilor.Core.App.Current.LogDebug("Hidding splash");
            Close();
        }

        public virtual void Close()
        {
            Brivilor.Core.App.Current.LogDebug("Closing splash");
            // Posts CLOSE_SPLASH through the handler and clears it. If the handler is already
            // gone, the activity finishes directly.
            if (_splashHandler != null)
            {
                _splashHandler.SendEmptyMessage(SplashActivityBase.CLOSE_SPLASH);
                _splashHandler = null;
            }
            else
            {
                Finish();
            }
        }

        /// <summary>
        /// Static, so the splash can be hidden without an instance. Clearing the handler makes a
        /// second call do nothing.
        /// </summary>
        public static void HideSplash()
        {
            if (_splashHandler != null)
            {
                _splashHandler.SendEmptyMessage(SplashActivityBase.HIDE_SPLASH);
                _splashHandler = null;
            }
        }
    }
}
