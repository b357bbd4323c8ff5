/*
 * Android side of the shared App base. It reads the version name and build code from the installed
 * package and takes its storage folders from the MAUI file system. Work is sent to the UI thread
 * through the Activity that the host stores in Activity. Once InitializePlatform runs, MAUI
 * connectivity changes are passed on to the base OnNetworkStatusChanged.
 */
using Android.App;
using Microsoft.Extensions.DependencyInjection;
using Brivilor.Core;
using Brivilor.Droid.Core.Extensions;
using System;
using System.IO;
using Microsoft.Maui.Storage;
using Microsoft.Maui.Networking;

namespace Brivilor.Droid.Core;

	public abstract class DroidApp : App
	{
		private static DroidApp _current;

		public new static DroidApp Current
		{
			// The cast result is cached. If App.Current is not a DroidApp, null is stored and the
			// cast is tried again on the next read.
			get => _current ??= App.Current as DroidApp;
			set => App.Current = value;
		}

		protected override void ConfigurePlatformServices(ServiceCollection services)
		{
		}

        protected override void ConfigurePlatformProvider(ServiceProvider provider)
        {
		    // no more to configure
        }

        public Android.Content.Context MainContext => Android.App.Application.Context;

        public Activity Activity { get; set; }

        public override string AppBuildNumber
        {
            get { return GetBuild(); }
        }

        public override string AppVersionCode
        {
            get { return GetVersion(); }
        }

        public override string DataFolder
        {
            get { return FileSystem.Current.AppDataDirectory; }
        }

        public override string CacheFolder
        {
            get
            {
                var appDataDirectoryName = Path.Combine(FileSystem.Current.AppDataDirectory, "cache");

                // The cache folder is created on demand at every read, so callers can write into
                // it without checking first.
                if (!Directory.Exists(appDataDirectoryName))
                {
                    Directory.CreateDirectory(appDataDirectoryName);
                }

                return appDataDirectoryName;
            }
        }

        public override void InvokeOnMainThread(Action action)
        {
            // With no Activity set, the action is dropped rather than queued.
            Activity?.InvokeOnMainThread(action);
        }

        protected override void InitializePlatform()
        {
            // Each call adds another handler, so calling this once per app keeps each change
            // reported once.
            Connectivity.ConnectivityChanged += (s, e) => OnNetworkStatusChanged();
        }

        private string GetBuild()
        {
            var context = Android.App.Application.Context;
            return context.PackageManager
                .GetPackageInfo(context.PackageName, 0)
                .VersionCode.ToString();
        }

        private string GetVersion()
        {
            var context = Android.App.Application.Context;
            return context.PackageManager
                .GetPackageInfo(context.PackageName, 0)
                .VersionName;
        }
    }
