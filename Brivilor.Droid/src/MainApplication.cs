/*
 * Starts App Center analytics and crash reporting when the process starts, sends unhandled
 * exceptions to the app's error log, replaces the StrictMode VM policy, and registers icon font
 * modules before calling the base OnCreate.
 */
using Android.App;
using Android.OS;
using Android.Runtime;
using Fonts.Plugin;
using System;

namespace Brivilor.Droid
{
    [Application (Debuggable = false)]
    public class MainApplication : Application
    {
        public MainApplication ()
        {
        }

        /// <summary>
        /// The Xamarin runtime uses this JNI constructor to wrap an existing Java instance.
        /// </summary>
        protected MainApplication (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
        {
        }

        public override void OnCreate()
        {
            BrivilorDroidApp.Current.LogDebug("InitializeApp START");

            BrivilorDroidApp.Current.LogDebug("AppCenter");
            // AppCenter.Start takes service types, so only these two services start.
            var analytics = typeof(Microsoft.AppCenter.Analytics.Analytics);
            var crashes = typeof(Microsoft.AppCenter.Crashes.Crashes);
            Microsoft.AppCenter.AppCenter.Start(BrivilorDroidApp.Current.AppCenterKey, analytics, crashes);

            BrivilorDroidApp.Current.LogDebug("ExceptionHandling");

            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler((sender, e) =>
            {
                // If ExceptionObject is not an Exception, the cast yields null and the error is
                // logged without an exception.
                BrivilorDroidApp.Current.LogError(e.ExceptionObject as Exception, null, Microsoft.Extensions.Logging.LogLevel.Error);
            });

            BrivilorDroidApp.Current.LogDebug("VmPolicy");

            // A builder with no detections builds an empty policy, so any earlier VM checks stop.
            StrictMode.SetVmPolicy(new StrictMode.VmPolicy.Builder().Build());

            BrivilorDroidApp.Current.LogDebug("Fonts");
            IconFonts
                .With(new FlatIconWebfontIconsModule())
                .With(new FontAwesomeRegularModule())
                .With(new FontAwesomeBrandsModule())
                .With(new FontAwesomeSolidModule())
                .With(new Fonts.MaterialDesignIcons.MaterialDesignIconsModule());

            BrivilorDroidApp.Current.LogDebug("InitializeApp END");

            base.OnCreate();
        }
    }
}
