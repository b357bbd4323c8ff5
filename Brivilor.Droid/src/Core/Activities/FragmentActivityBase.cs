/*
 * Base activity that inflates a subclass-chosen layout in portrait orientation, registers itself
 * as DroidApp's current activity and reports itself to NavigationBridge. It shows or hides a
 * connection-required alert from App.Current.IsOnline, once during OnCreate and again on each
 * NetworkStatusChanged event until OnDestroy unsubscribes. OnResume runs and then clears the
 * queued OnChangeActions before calling OnViewDidAppeared, and OnPause calls OnViewDidDisappeared.
 * Keyboard detection is optional: once AttachKeyboardListener is called, every global layout pass
 * estimates the keyboard height from view sizes and calls OnShowKeyboard or OnHideKeyboard when
 * that estimate changes.
 */
using Android.Content;
using Android.Content.PM;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Fragment.App;
using Brivilor.Core;
using Brivilor.Droid.Core.Extensions;
using Brivilor.Droid.Core.Helpers;
using Brivilor.Droid.Core.UI;
using System;
using System.Collections.Generic;

namespace Brivilor.Droid.Core.Activities
{
    /// <summary>
    /// Subclasses must supply ResourceLayoutId, ResourceIdLoaderView and
    /// ResourceIdFragmentContainer, and they may override ResourceIdAlertPanel.
    /// </summary>
    public abstract class FragmentActivityBase : AppCompatActivity, ILoaderController, IAlertContainer, IFragmentContainer, IViewContainer
    {
        #region ILoaderController implementation

        /// <summary>
        /// Get loader view
        /// </summary>
        private View _LoaderView;

        public bool ShouldShowLoader { get; set; }
        /// <summary>
        /// The lookup runs on first access and its result is kept. If FindViewById returns null,
        /// nothing is stored, so the next access searches again; the first successful access must
        /// therefore come after SetContentView.
        /// </summary>
        public View LoaderView => _LoaderView ?? (_LoaderView = FindViewById(ResourceIdLoaderView));

        protected abstract int ResourceIdLoaderView { get; }

        #endregion

        #region IAlertContainer implementation

        private View _AlertPanelContainer;
        public View AlertPanelContainer => _AlertPanelContainer ?? (_AlertPanelContainer = FindViewById<View>(ResourceIdAlertPanel));

        /// <summary>
        /// By default the alert panel is the window's content view, so the whole content area hosts
        /// the alert unless a subclass picks another view.
        /// </summary>
        protected virtual int ResourceIdAlertPanel { get; } = global::Android.Resource.Id.Content;

        #endregion

        #region Initialisation

        public bool IsViewVisible { get; private set; }
        public bool HasAppeared { get; private set; }

        protected abstract int ResourceLayoutId { get; }

        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // The activity registers itself before SetContentView and navigation. OnResume
            // registers it again, because another activity's OnCreate may have replaced it while
            // this one was paused.
            DroidApp.Current.Activity = this;

            RequestedOrientation = ScreenOrientation.Portrait;

            SetContentView(ResourceLayoutId);

            NavigationBridge.OnNavigated(this);

            // Calling the handler directly applies the current online state before any event
            // fires. The handler never reads its arguments, so null is accepted.
            OnNetworkStatusChanged(null, null);
            // The app-wide event keeps a reference to this activity until OnDestroy removes the
            // handler.
            App.Current.NetworkStatusChanged += OnNetworkStatusChanged;
        }

        protected void OnNetworkStatusChanged(object sender, EventArgs e)
        {
            if (App.Current.IsOnline == false)
            {
                this.ShowConnectionRequiredAlert(true, false);
            }
            else
            {
                this.HideConnectionRequiredAlert();
            }
        }

        #endregion

        #region Lifecycle

        protected override void OnResume()
        {
            base.OnResume();

            IsViewVisible = true;

            DroidApp.Current.Activity = this;

            // Invoke actions onResume
            foreach (var action in OnChangeActions)
            {
                action();
            }
            // Clearing after the loop makes each queued action run once, on the next resume. An
            // action must not add to OnChangeActions while the loop is running, because List
            // enumeration does not allow changes during the loop.
            OnChangeActions.Clear();

            // This call comes last so overrides see the queued actions already applied and
            // IsViewVisible already true.
            OnViewDidAppeared();
        }

        protected override void OnPause()
        {
            OnViewDidDisappeared();

            base.OnPause();
        }

        public virtual void OnViewDidAppeared()
        {
            // HasAppeared is never reset in the shown code, so it stays true after the first
            // resume.
            HasAppeared = true;
            IsViewVisible = true;
        }

        public virtual void OnViewDidDisappeared()
        {
            IsViewVisible = false;
        }

        protected override void OnDestroy()
        {
            App.Current.NetworkStatusChanged -= OnNetworkStatusChanged;
            // This removes the GlobalLayout handler even when the subclass never detached it, and
            // it does nothing if the listener was never attached.
            DetachKeyboardListener();

            CurrentFragment = null;
            Fragments.Clear();

            base.OnDestroy();
        }

        #endregion

        #region Inovke

        /// <summary>
        /// Actions queued here are deferred until the next OnResume, not run right away.
        /// </summary>
        public List<Action> OnChangeActions { get; } = new List<Action>();

        #endregion

        #region Fragment

        public IList<Fragment> Fragments { get; } = new List<Fragment>();
        public Fragment CurrentFragment { get; set; }
        public abstract int ResourceIdFragmentContainer { get; }

        public virtual void OnFragmentChanged()
        {
        }

        #endregion

        #region Keyboard lisner

        ViewGroup _keyboardRootLayout;
        View _keyboardContainerLayout;
        bool _keyboardListnerAttached;
        /// <summary>
        /// Null means the keyboard is treated as hidden; otherwise the field holds the last height
        /// passed to OnShowKeyboard.
        /// </summary>
        int? _lastKeyboardHeight;

        protected void AttachKeyboardListener()
        {
            // The guard keeps CheckKeyboardLayout from being subscribed twice.
            if (_keyboardListnerAttached)
                return;

            // Both lookups use the content view id. The container view supplies the Top offset,
            // and the root view supplies its own height and the RootView height. Both need the
            // content view to exist already.
            _keyboardContainerLayout = Window.FindViewById(global::Android.Resource.Id.Content);
            _keyboardRootLayout = (ViewGroup)FindViewById(global::Android.Resource.Id.Content);
            _keyboardRootLayout.ViewTreeObserver.GlobalLayout += CheckKeyboardLayout;
            _keyboardListnerAttached = true;
        }

        protected void DetachKeyboardListener()
        {
            if (_keyboardListnerAttached == true && _keyboardRootLayout != null)
            {
                _keyboardListnerAttached = false;
                _keyboardRootLayout.ViewTreeObserver.GlobalLayout -= CheckKeyboardLayout;
                _keyboardRootLayout = null;
                _keyboardContainerLayout = null;
            }
        }

        void CheckKeyboardLayout(object sender, EventArgs e)
        {
            var rootHeight = _keyboardRootLayout.RootView.Height;
            int statusBarHeight = (int)this.PxFromDp(this.GetStatusBarHeight());
            int bizzBar = 25;
            // Worked example: with a root height of 2000, a converted status bar height of 72, the
            // fixed 25 and a content height of 1903, heightDiff is 0, which means hidden. If a
            // keyboard shrinks the content to 1103, heightDiff is 800, and with containerTop at 0
            // the keyboard height is 800.
            int heightDiff = rootHeight - statusBarHeight - bizzBar - _keyboardRootLayout.Height;
            var containerTop = _keyboardContainerLayout.Top;
            var keyboardHeight = heightDiff - containerTop;

            // heightDiff at or below containerTop means a keyboard height of zero or less.
            // OnHideKeyboard fires only on the change from shown to hidden, not on every layout
            // pass.
            if (heightDiff <= containerTop)
            {
                if (_lastKeyboardHeight != null)
                {
                    OnHideKeyboard();
                }
                _lastKeyboardHeight = null;
            }
            else
            {
                // OnShowKeyboard fires when the keyboard first appears and again whenever the
                // estimated height changes; repeated layouts at the same height stay silent.
                if (_lastKeyboardHeight != keyboardHeight)
                {
                    OnShowKeyboard(keyboardHeight);
                }
                _lastKeyboardHeight = keyboardHeight;
            }
        }

        /// <summary>
        /// The default implementation only logs, and subclasses override it to react.
        /// </summary>
        protected virtual void OnShowKeyboard(int keyboardHeight)
        {
            App.Current.LogDebug($"OnShowKeyboard: {keyboardHeight}");
        }

        protected virtual void OnHideKeyboard()
        {
            App.Current.LogDebug($"OnHideKeyboard");
        }

        #endregion
    }
}
