/*
 * Extension methods that give any IAlertContainer or ILoaderController one way to show messages
 * and a loading overlay. Every message helper ends in ShowAlertPopup. It shows a Toast at the top
 * of the screen when neither button text is given, and otherwise an AlertDialog built on the
 * current activity. The loader path sets ShouldShowLoader before showing, optionally after a
 * background delay. DoShowLoader checks that flag again, so a HideLoader call made during the
 * delay stops the pending show. User-facing texts come from the app's TranslationService by key.
 */
using Android.Animation;
using Android.App;
using Android.Content;
using Android.Opengl;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.CardView.Widget;
using AndroidX.Fragment.App;
using Microsoft.Maui.Graphics;
using Brivilor.Core;
using Brivilor.Core.Helpers;
using Brivilor.Core.UI;
using Brivilor.Core.Validation;
using Brivilor.Droid.Core.UI;
using Brivilor.Droid.Core.UI.Alerts;
using Brivilor.Droid.Core.UI.Helpers;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using static Android.Resource;

namespace Brivilor.Droid.Core.Extensions
{
    /// <summary>
    /// Wraps a .NET Action in Android's dismiss-listener interface so ShowAlertPopup can pass a
    /// plain callback to AlertDialog.Builder. Deriving from Java.Lang.Object is what lets the
    /// instance cross to Java.
    /// </summary>
    public class DismissDialogListener : Java.Lang.Object, IDialogInterfaceOnDismissListener
    {
        Action _action;
        public DismissDialogListener(Action action)
        {
            _action = action;
        }

        public void OnDismiss(IDialogInterface dialog)
        {
            // A null action is allowed, and dismissal then does nothing.
            _action?.Invoke();
        }
    }

    public static class AlertExtensions
    {
        /// <summary>
        /// Integer tags name alert kinds so a particular alert can be looked up again.
        /// ShowConnectionRequiredAlert and HideConnectionRequiredAlert share
        /// ALERT_TAG_CONNEXION_REQUIRED.
        /// </summary>
        const int ALERT_TAG_DEFAULT_ALERT = 1010;
        const int ALERT_TAG_CONNEXION_REQUIRED = 1021;
		const int ALERT_TAG_FULL_PROFIL_REQUIRED = 1022;
        const int ALERT_TAG_TRIAL_EXPIRED = 1023;

        const int ALERT_TAG_CONTAINER = 1099;

        public static void ShowSaveSuccess<T>(this T element)
            where T : IAlertContainer
        {
            // With no button text this reaches ShowAlertPopup's Toast path, so the success message
            // floats and needs no tap.
            element.ShowSuccessPopup(DroidApp.Current.TranslationService.Localize("Common.Message.Save.Success"));
        }

        public static void ShowErrors<T>(this T element, IEnumerable<IValidationError> errors)
            where T : IAlertContainer
        {
            element.ShowErrorPopup(DroidApp.Current.TranslationService.Localize("Common.Message.Save.Error"));
        }

        #region Loader

        /// <summary>
        /// Waits half a second before showing. An operation whose HideLoader call comes within that
        /// time never flashes the overlay.
        /// </summary>
        public static void ShowDelayedLoader<T>(this T controller, string message = null, bool showIndicator = true, bool animated = true, bool opaque = false) where T : ILoaderController
        {
            controller.ShowLoader(null, TimeSpan.FromSeconds(0.5), showIndicator, animated, opaque);
        }

        public static void ShowLoader<T>(this T controller, TimeSpan delay, bool showIndicator = true, bool animated = true, bool opaque = false) where T : ILoaderController
        {
            controller.ShowLoader(null, delay, showIndicator, animated, opaque);
        }

        /// <summary>
        /// A zero delay takes the branch in the main overload that shows at once on the calling
        /// thread.
        /// </summary>
        public static void ShowLoader<T>(this T controller, string message = null, bool showIndicator = true, bool animated = true, bool opaque = false) where T : ILoaderController
        {
            controller.ShowLoader(message, TimeSpan.Zero, showIndicator, animated, opaque);
        }

        public static void ShowLoader<T>(this T controller, string message, TimeSpan delay, bool showIndicator, bool animated = true, bool opaque = false) where T : ILoaderController
        {
            // Set before any waiting, so that HideLoader, which clears it, can cancel a show still
            // pending in the background.
            controller.ShouldShowLoader = true;

            // A zero delay shows immediately. Any other delay awaits Task.Delay in the background
            // and then marshals the show to the main thread, because Android views may only be
            // changed there.
            if(delay == TimeSpan.Zero)
            {
                DoShowLoader(controller, message, showIndicator, animated, opaque);
            }
            else
            {
                TaskHelper.RunInBackground(async () =>
                {
                    await Task.Delay(delay);
                },
                () =>
                {
                    DroidApp.Current.InvokeOnMainThread(() =>
                    {
                        DoShowLoader(controller, message, showIndicator, animated, opaque);
                    });
                },
                null);
            }
        }

        static void DoShowLoader<T>(T controller, string message, bool showIndicator, bool animated = true, bool opaque = false) where T : ILoaderController
        {
            // Checked again because HideLoader may have run while the delay was pending. For
            // example, ShowLoader with 0.5 s followed by HideLoader after 0.2 s leaves the overlay
            // hidden.
            if (!controller.ShouldShowLoader)
            {
                return;
            }
            
            var view = controller.LoaderView;
            if(view != null)
            {
                // The title and progress bar are looked up by id and each one is optional. A
                // loader layout without them still gets its background and fade.
                var loaderTitle = view.FindViewById<TextView>(Droid.Resource.Id.loaderTitle);
                var loaderActivity = view.FindViewById<ProgressBar>(Droid.Resource.Id.loaderActivity);

                if (loaderTitle != null)
                {
                    // A null message clears any earlier title instead of leaving old text on
                    // screen.
                    loaderTitle.Text = message ?? string.Empty;
                }

                if (loaderActivity != null)
                {
                    loaderActivity.Visibility = showIndicator ? ViewStates.Visible : ViewStates.Gone;
                }

                // Opaque selects the lightWhite background; otherwise whiteLowAlpha is used, which
                // lets the content underneath show through.
                view.SetBackgroundResource(opaque ? Resource.Color.lightWhite : Resource.Color.whiteLowAlpha);

                view.FadeIn(animated: animated);
            }
        }

        public static void HideLoader<T>(this T controller) where T : ILoaderController
        {
            // Clearing the flag before fading also cancels a delayed show that has not fired yet.
            controller.ShouldShowLoader = false;
            var view = controller.LoaderView;
            if(view != null)
            {
                view.FadeOut();
            }
        }

        #endregion

        #region Error Popup

        public static void ShowConnectionRequiredAlert<T>(this T controller, bool isError = false, bool closable = true) where T : IAlertContainer
        {
            // isError only switches the mode between Error and Warning. The connection tag is
            // attached so that this alert can later be targeted by tag.
            controller.ShowAlertPopup(DroidApp.Current.TranslationService.Localize("Common.Errors.InternetRequired"), isError ? AlertMode.Error : AlertMode.Warning, isModal: false, closable: closable, tag: ALERT_TAG_CONNEXION_REQUIRED);
        }

        public static void HideConnectionRequiredAlert<T>(this T controller) where T : IAlertContainer
        {
            controller.HideAlertWithTag(ALERT_TAG_CONNEXION_REQUIRED);
        }

        public static void ShowDefaultErrorAlert<T>(this T controller) where T : IAlertContainer
        {
            controller.ShowErrorPopup(DroidApp.Current.TranslationService.Localize("Common.Errors.DefaultError"), tag: ALERT_TAG_DEFAULT_ALERT);
        }

        public static void ShowErrorPopup<T>(this T controller, string message, string buttonText = null, bool isModal = false,
            bool closable = true, EventHandler<DialogClickEventArgs> buttonHandler = null, Action dismissCallback = null, TimeSpan? autoDismiss = null, int? tag = null) where T : IAlertContainer
        {
            controller.ShowAlertPopup(message, AlertMode.Error, buttonText: buttonText, isModal: isModal, closable: closable, buttonHandler: buttonHandler, dismissCallback: dismissCallback,
                autoDismiss: autoDismiss, tag: tag);
        }

        public static void ShowSuccessPopup<T>(this T controller, string message, string buttonText = null, bool isModal = false,
            bool closable = true, EventHandler<DialogClickEventArgs> buttonHandler = null, Action dismissCallback = null, TimeSpan? autoDismiss = null, int? tag = null) where T : IAlertContainer
        {
            controller.ShowAlertPopup(message, AlertMode.Success, buttonText: buttonText, isModal: isModal, closable: closable, buttonHandler: buttonHandler, dismissCallback: dismissCallback,
                autoDismiss: autoDismiss, tag: tag);
        }

        public static void ShowWarningPopup<T>(this T controller, string message, string buttonText = null, bool isModal = false,
            bool closable = true, EventHandler<DialogClickEventArgs> buttonHandler = null, Action dismissCallback = null, TimeSpan? autoDismiss = null, int? tag = null) where T : IAlertContainer
        {
            controller.ShowAlertPopup(message, AlertMode.Warning, buttonText: buttonText, isModal: isModal, closable: closable, buttonHandler: buttonHandler, dismissCallback: dismissCallback,
                autoDismiss: autoDismiss, tag: tag);
        }

        public static AlertView GetAlertWithTag<T>(this T controller, int tag) where T : IAlertContainer
        {
            return null;
        }

        /// <summary>
        /// Core of all popup helpers. A null or empty message shows nothing and does not call
        /// dismissCallback either.
        /// </summary>
        public static void ShowAlertPopup<T>(this T controller, string message, AlertMode alertType, string buttonText = null, bool isModal = false,
            bool closable = true, EventHandler<DialogClickEventArgs> buttonHandler = null, Action dismissCallback = null, TimeSpan? autoDismiss = null, int? tag = null, string button2Text = null, EventHandler<DialogClickEventArgs> button2Handler = null, string title = null) 
            where T : IAlertContainer
        {
            if (string.IsNullOrEmpty(message))
            {
                return;
            }

            
            var view = controller.AlertPanelContainer;
            // The context of the alert panel is preferred. The app's MainContext is the fallback
            // when the container has no panel or the panel has no context.
            var context = (view != null && view.Context != null) ? view.Context : DroidApp.Current.MainContext;

            //
            // If we not supply a button Title then it is a floating alert
            //
            if (string.IsNullOrEmpty(buttonText) && string.IsNullOrEmpty(button2Text))
            {
                // Floating case. dismissCallback runs right after Show returns, while the toast is
                // still on screen, not when it disappears.
                var toast = Toast.MakeText(context, message, ToastLength.Long);
                toast.SetGravity(GravityFlags.Top | GravityFlags.CenterHorizontal, 0, 5);
                toast.Show();
                if (dismissCallback != null)
                {
                    dismissCallback();
                }
            }
            //
            // Show dialog
            //
            else
            {
                // Dialogs are built on the current activity rather than the context resolved
                // above, since a dialog needs an activity window to attach to.
                var builder = new Android.App.AlertDialog.Builder(DroidApp.Current.Activity);
                if (!string.IsNullOrEmpty(title))
                {
                    builder.SetTitle(title);
                }
                builder.SetMessage(message);

                // The first button is neutral and the second negative. In ShowConfirmPopup,
                // confirm therefore maps to neutral and cancel to negative.
                builder.SetNeutralButton(buttonText, buttonHandler);
                builder.SetNegativeButton(button2Text, button2Handler);

                if (dismissCallback != null)
                {
                    // The listener fires on any dismissal, including the automatic dismissal after
                    // either button is pressed.
                    builder.SetOnDismissListener(new DismissDialogListener(dismissCallback));
                }

                builder.Show();
            }
        }

        /// <summary>
        /// Shows a two-button dialog and passes true to completeCallback for the validate button
        /// and false for the cancel button. If the dialog is closed any other way, for example with
        /// the back key, neither callback runs.
        /// </summary>
        public static void ShowConfirmPopup<T>(this T controller, string title, string message, Action<bool> completeCallback, string validateButtonTitle, string cancelButtonTitle) 
            where T : IAlertContainer
        {
            controller.ShowAlertPopup(message, AlertMode.Message, validateButtonTitle, button2Text: cancelButtonTitle, isModal: true, closable: false,
                buttonHandler: (s, e) =>
                                {
                                    completeCallback?.Invoke(true);
                                },
                button2Handler: (s, e) =>
                                {
                                    completeCallback?.Invoke(false);
                                });
        }

        /// <summary>
        /// Looks the alert up by tag and returns quietly when no alert is found.
        /// </summary>
        public static void HideAlertWithTag<T>(this T controller, int tag, bool animated = true) where T : IAlertContainer
        {
            var alertView = controller.GetAlertWithTag(tag);
            if(alertView == null)
            {
                return;
            }

            controller.HideAlert(alertView, animated);
        }

        public static void HideAlert<T>(this T controller, AlertView view, bool animated = true) where T : IAlertContainer
        {
		}

        #endregion

        public static bool IsViewVisible<T>(this T controller)
        {
            return true;
		}
    }
}
