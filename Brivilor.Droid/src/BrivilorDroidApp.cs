/*
 * Android application object. Its Current property hands out the single app instance, creating and
 * registering one with debug logging if App.Current cannot be read. It adds Android permission,
 * location and translation services on top of the shared module's registrations. It also turns
 * stored JSON into a User and records when the user's preferences are complete.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using Brivilor.Droid.Core;
using Brivilor.Common.Models;
using Brivilor.Common.Services;
using Brivilor.Core.Services;
using Microsoft.Extensions.DependencyInjection;
using Brivilor.Core.Models;
using Brivilor.Core.Extensions;
using Newtonsoft.Json;
using Brivilor.Common.ViewModels;
using Brivilor.Droid.Core.Services;
using App = Brivilor.Core.App;

namespace Brivilor.Droid
{
    class BrivilorDroidApp : DroidApp
    {
        /// <summary>
        /// Filled only from App.Current. While it stays null, every read of Current tries again.
        /// </summary>
        static BrivilorDroidApp _current;

        /// <summary>
        /// Reading Current here makes sure an instance exists before the start message is logged.
        /// </summary>
        static BrivilorDroidApp()
        {
            (Current ?? Current).LogInfo("Start - BrivilorDroidApp");
        }

        public new BrivilorViewModel ViewModel => base.ViewModel as BrivilorViewModel;

        /// <summary>
        /// Lazily resolves the app instance; if reading App.Current throws, a new BrivilorDroidApp
        /// is built and registered instead.
        /// </summary>
        public new static BrivilorDroidApp Current
        {
            get
            {
                if (_current == null)
                {
                    try
                    {
                        _current = App.Current as BrivilorDroidApp;
                    }
                    catch
                    {
                        InitBrivilorApp();
                    }
                }

                return _current;
            }
            // The setter writes App.Current only. Once _current has been cached, setting Current
            // does not change what the getter returns.
            set => App.Current = value;
        }


        private static void InitBrivilorApp()
        {
            App.Current = new BrivilorDroidApp();

            App.Current.LogDebug("**************************************************************************************");
            App.Current.LogDebug("**************************************************************************************");
            App.Current.LogDebug("**************************************************************************************");
            App.Current.LogDebug("Container Path: " + Microsoft.Maui.Storage.FileSystem.Current.AppDataDirectory);
            App.Current.LogDebug($"Date: {DateTime.UtcNow}");
            App.Current.LogDebug($"App Version: {App.Current.AppVersionCode} ({App.Current.AppBuildNumber})");
        }

        protected override void ConfigureApplicationServices(ServiceCollection services)
        {
            // These three are added after the shared registrations. With Microsoft DI, when one
            // interface has several registrations, the last one is the instance resolved.
            Common.Module.ConfigureApplicationServices(services)
                .AddSingleton<IPermissionsService, DroidPermissionsService>()
                .AddSingleton<ILocationService, LocationService>()
                .AddSingleton<ITranslationService, AndroidTranslationService>();
        }

        protected override void ConfigureApplicationProvider(ServiceProvider provider)
        {
            Common.Module.ConfigureApplicationProvider(provider);
        }

        public override Brivilor.Core.Models.Authentication.IUser DeserializeUser(string jsonUser)
        {
            // Always produces the concrete User type, whatever shape the JSON declares.
            return JsonConvert.DeserializeObject<Brivilor.Core.Models.Authentication.User>(jsonUser);
        }

        public event EventHandler UserPreferenceCompleted;

        public void NotyfyUserPreferenceCompleted()
        {
            // The flag is saved before subscribers run, so any handler that reads the preference
            // already sees true. Handlers get null event args.
            PreferencesManager.SetValue("UserPreferencesCompleted", true);
            UserPreferenceCompleted?.Invoke(this, null);
        }
    }
}
