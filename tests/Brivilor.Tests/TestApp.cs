using Brivilor.Common.Services.Authentication;
using Brivilor.Common.Services.GlobalApi;
using Brivilor.Core;
using Brivilor.Core.Models.Authentication;
using Brivilor.Core.Services;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Storage;
using Newtonsoft.Json;
using Refit;

namespace Brivilor.Tests;

/// <summary>
/// The one App of the test process (App.Current takes a single instance): data in a temp folder,
/// 005's services as Module joins them, the REST calls the tests make answered by Http. Test
/// classes that use it share the "App" collection, so they run one after the other.
/// </summary>
public sealed class TestApp : App
{
    static readonly object _lock = new();
    static TestApp? _app;

    public static readonly TestHttp Http = new();

    public static TestApp Start()
    {
        lock (_lock)
        {
            if (_app != null) return _app;
            FileSystem.SetAppDataDirectory(Path.Combine(Path.GetTempPath(), "brivilor-tests-" + System.Environment.ProcessId));
            return _app = new TestApp();
        }
    }

    public override string DataFolder => FileSystem.Current.AppDataDirectory;
    public override string CacheFolder => FileSystem.Current.CacheDirectory;
    public override string AppBuildNumber => "1";
    public override string AppVersionCode => AppIdentifier;
    public override void InvokeOnMainThread(Action action) => action();
    public override IUser DeserializeUser(string jsonUser) => JsonConvert.DeserializeObject<User>(jsonUser)!;

    protected override void ConfigurePlatformServices(ServiceCollection services) =>
        services.AddSingleton<IPermissionsService, Platform>().AddSingleton<ITranslationService, Platform>();
    protected override void ConfigureApplicationServices(ServiceCollection services)
    {
        Brivilor.Common.Module.ConfigureApplicationServices(services);
        services.AddSingleton(_ => RestService.For<IRefitAuthent>(Http.Client))
            .AddSingleton(_ => RestService.For<IRefitCategoriesService>(Http.Client))
            .AddSingleton(_ => RestService.For<IRefitScheduleService>(Http.Client));
    }
    protected override void ConfigurePlatformProvider(ServiceProvider provider) { }
    protected override void ConfigureApplicationProvider(ServiceProvider provider) { }

    /// <summary>What the Android app hands in: permissions granted, texts by their key.</summary>
    sealed class Platform : IPermissionsService, ITranslationService
    {
        public bool IsPermissionGranted(EnumPermissions permission) => true;
        public void RequestUserPermission(EnumPermissions permission, Action<bool> onComplete) => onComplete(true);
        public string Localize(string key, string? language = null) => key;
    }
}
