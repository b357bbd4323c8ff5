using Brivilor.Core;
using Brivilor.Core.Models.Authentication;
using Brivilor.Core.Services.Preference;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Storage;
using Newtonsoft.Json;

namespace Brivilor.Tests;

/// <summary>
/// The one App of the test process (App.Current takes a single instance): data in a temp folder.
/// </summary>
public sealed class TestApp : App
{
    static readonly object _lock = new();
    static TestApp? _app;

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

    protected override void ConfigurePlatformServices(ServiceCollection services) { }
    protected override void ConfigureApplicationServices(ServiceCollection services) =>
        services.AddSingleton<IPreferencesManager, PreferencesManager>();
    protected override void ConfigurePlatformProvider(ServiceProvider provider) { }
    protected override void ConfigureApplicationProvider(ServiceProvider provider) { }
}
