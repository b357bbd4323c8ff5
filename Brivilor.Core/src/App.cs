/*
 * Root of the app: the constructor fixes the fr-FR culture, builds the dependency container
 * through a fixed chain of core, platform and application hooks, publishes the instance as the
 * static Current, and then restores the last signed-in user from preferences. Most services are
 * resolved lazily from ServiceProvider and cached, so they can only be read once
 * InitializeServices has assigned it. The signed-in user lives in User and is mirrored in
 * preferences under "UserConnected", "UserJson", "UserEmail" and "AccessToken"; login and logout
 * events persist or clear those keys. Logging is gated by the "logLevel" setting and goes to a
 * rolling file log and to App Center.
 */
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Brivilor.Core.Configurations;
using Brivilor.Core.Extensions;
using Brivilor.Core.Helpers;
using Brivilor.Core.Models;
using Brivilor.Core.Models.Authentication;
using Brivilor.Core.Services;
using Brivilor.Core.Services.Authentication;
using Brivilor.Core.Services.Preference;
using Brivilor.Core.Services.Settings;
using Brivilor.Core.ViewModels;
using Brivilor.Core.ViewModels.Authentication;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Threading;
using System.Threading.Tasks;

namespace Brivilor.Core;
public abstract partial class App
{
    #region

    public const string onlyRole = "user";
    
    #endregion
}
public abstract partial class App
{
    #region

    private static bool? _IsInDesignMode;
    /// <summary>
    /// Static and shared by every App instance; with a count of 1 it lets only one CheckUser
    /// authentication call run at a time.
    /// </summary>
    static SemaphoreSlim semaphoreSlim = new SemaphoreSlim(1, 1);

    #endregion
    #region Environment

    public static bool IsInDesignMode
    {
        get
        {
            // Re-checks while the value is null or true, so a design-time answer can turn into
            // false once Current is set; after the first false the check is skipped for good.
            if (_IsInDesignMode == null || _IsInDesignMode == true)
            {
                try
                {
                    // Reading Current throws while no instance is registered, and that exception
                    // is what marks design mode.
                    var dummy = Current;
                    _IsInDesignMode = false;
                }
                catch
                {
                    _IsInDesignMode = true;
                }
            }
            return _IsInDesignMode!.Value;
        }
    }
    public static App Current
    {
        get { return _current ?? throw new Exception("Application not set to a concrete instance"); }
        set
        {
            // Setting the same instance again is allowed; only a second, different instance is
            // rejected.
            if (_current != null && _current != value)
            {
                throw new Exception("Application already set");
            }
            _current = value;
        }
    }
    private static App? _current;

    #endregion
    #region

    public string? Language
    {
        get
        {
            return "fr";
        }
    }
    public string? Region
    {
        get
        {
            return "FR";
        }
    }
    public Microsoft.Extensions.Logging.ILogger<App> Logger
    {
        get
        {
            // Resolved on first use and cached; reading it before InitializeServices has assigned
            // ServiceProvider cannot succeed.
            return _logger ??= ServiceProvider.GetRequiredService<ILogger<App>>();
        }
    }
    public IUser? User { get; set; }
    public bool IsAuthenticated
    {
        get
        {
            // True only when a User object is set and a non-empty "AccessToken" is stored, so
            // clearing either one ends the session.
            return CheckHasToken();
        }
    }
    private ILogger<App>? _logger;

    #endregion
    // Paramètres et Informations Connexion Mobile
    #region

    public IPreferencesManager PreferencesManager
    {
        get
        {
            return _preferencesManager ??= ServiceProvider.GetRequiredService<IPreferencesManager>();
        }
    }
    public string AppIdentifier
    {
        get
        {
            return "1.8.0";
        }
    }
    public bool IsOnline
    {
        get
        {
            // Non-mobile platforms always count as online; on Android and iOS only full Internet
            // access counts, so constrained or local-only access reads as offline.
            if (!IsMobile) return true;
            return Microsoft.Maui.Networking.Connectivity.NetworkAccess == Microsoft.Maui.Networking.NetworkAccess.Internet;
        }
    }
    public string Platform
    {
        get
        {
            return Microsoft.Maui.Devices.DeviceInfo.Platform.ToString();
        }
    }
    public bool IsMobile
    {
        get
        {
            return Microsoft.Maui.Devices.DeviceInfo.Platform == Microsoft.Maui.Devices.DevicePlatform.Android ||
                Microsoft.Maui.Devices.DeviceInfo.Platform == Microsoft.Maui.Devices.DevicePlatform.iOS;
        }
    }
    public object? DeviceToken { get; set; }
    public NotificationHubAzureConfiguration HubAzureConfiguration
    {
        get
        {
            return AppSettingsService.Settings.Get<NotificationHubAzureConfiguration>(null!);
        }
    }

    public string GoogleApiKeyIos
    {
        get
        {
            return AppSettingsService.Settings.Get<string>("GoogleApiKeyIos");
        }
    }

    public string GoogleApiKeyAndroid
    {
        get
        {
            return AppSettingsService.Settings.Get<string>("GoogleApiKeyAndroid");
        }
    }

    public string? AppCenterKey
    {
        get
        {
            // Any platform other than Android gets the iOS key.
            if (Microsoft.Maui.Devices.DeviceInfo.Platform == Microsoft.Maui.Devices.DevicePlatform.Android)
                return AppSettingsService.Settings.Get<string>("AppCenterKeyAndroid");
            else
                return AppSettingsService.Settings.Get<string>("AppCenterKeyIos");
        }
    }
    private IPreferencesManager? _preferencesManager;

    #endregion
    // Fonctions Abstraites et Virtuelles pour Multi-Environnement et Multi-Application
    #region

    public abstract string DataFolder { get; }
    public abstract string CacheFolder { get; }
    public abstract string AppBuildNumber { get; }
    public abstract string AppVersionCode { get; }
    public abstract void InvokeOnMainThread(Action action);
    public event EventHandler<IUser>? UserLoggedIn;
    public event EventHandler<IUser>? UserLoggedOut;

    #endregion
    #region

    public AppViewModel ViewModel {
        get {
            return _viewModel ??= ServiceProvider.GetRequiredService<AppViewModel>();
        }
    }
    public ServiceProvider? ServiceProvider { get; protected set; }
    private AppViewModel? _viewModel;

    #endregion
    #region

    public Brivilor.Core.Services.ITranslationService TranslationService
    {
        get
        {
            return _translationService ??= ServiceProvider.GetRequiredService<ITranslationService>();
        }
    }
    private ITranslationService? _translationService;

    #endregion
    #region

    public App()
    {
        this.InitializeCulture();
        this.InitializeServices();
        this.InitializeApp();
    }
    private void InitializeCulture()
    {
        // Language and Region are fixed, so this always builds the fr-FR culture for the
        // constructing thread.
        CultureInfo cultureInfo = new CultureInfo($"{Language}-{Region}");
        Thread.CurrentThread.CurrentCulture = cultureInfo;
        Thread.CurrentThread.CurrentUICulture = cultureInfo;
    }
    private void InitializeApp()
    {
        // Current must be set before RestoreLastUser, which writes through Current.User.
        Current = this;
        this.InitializePlatform();
        this.RestoreLastUser();
    }
    private void InitializeServices()
    {
        // Configure service provider
        ServiceCollection services = new ServiceCollection();
        // Registrations run core, then platform, then application; for a service registered more
        // than once, GetRequiredService returns the last registration, so application
        // registrations override platform and core ones.
        this.ConfigureServices(services);
        this.ConfigurePlatformServices(services);
        this.ConfigureApplicationServices(services);
        ServiceProvider serviceProvider = services.BuildServiceProvider();

        // The provider hooks run before ServiceProvider is assigned, so they must use the provider
        // argument; the lazy properties (Logger, ViewModel, PreferencesManager) cannot be used
        // inside them.
        this.ConfigureProvider(serviceProvider);
        this.ConfigurePlatformProvider(serviceProvider);
        this.ConfigureApplicationProvider(serviceProvider);

        ServiceProvider = serviceProvider;
    }
    protected virtual void InitializePlatform()
    {
        // The handler captures this instance; overrides should call the base method to keep
        // NetworkStatusChanged raised.
        Microsoft.Maui.Networking.Connectivity.ConnectivityChanged += (s, e) =>
        {
            this.OnNetworkStatusChanged();
        };
    }

    #endregion
    // Configuration du Conteneur IoC Universal Dependency Injection Container
    #region

    protected virtual void ConfigureServices(IServiceCollection services)
    {
        this.ConfigureLoggin(services);

        // AddSingleton(this) registers this instance under the App type, so resolving App returns
        // it; the view models are transient, so each CreateViewModel call builds a new one.
        services
            .AddSingleton(this)
            .AddTransient<SendForgottenPasswordViewModel>()
            .AddTransient<ResendValidationMailViewModel>()
            .AddTransient<RegistrationSuccessViewModel>()
            .AddTransient<LoginViewModel>()
            .AddTransient<ExternalLoginViewModel>()
            .AddTransient<RegisterViewModel>();
    }
    protected virtual void ConfigureProvider(ServiceProvider provider)
    {
    }
    protected abstract void ConfigurePlatformServices(ServiceCollection services);
    protected abstract void ConfigureApplicationServices(ServiceCollection services);
    protected abstract void ConfigurePlatformProvider(ServiceProvider provider);
    protected abstract void ConfigureApplicationProvider(ServiceProvider provider);
    private void ConfigureLoggin(IServiceCollection services)
    {
        services.AddLogging(builder =>
        {
            var logFolder = this.DataFolder;
            var minLevel = LogLevel.Warning;
            // Logs go to DataFolder/Logs, where the {Date} placeholder gives one file per day,
            // each capped at 1 * 1024 * 1024 * 1024 = 1 GiB. The sink drops anything below
            // Warning, so LogDebug and LogInfo reach only App Center even when the "logLevel"
            // setting lets them through.
            builder.AddFile(Path.Combine(logFolder, "Logs", "log-{Date}.log"), minLevel, fileSizeLimitBytes: 1 * 1024 * 1024 * 1024);
        });
    }

    #endregion
    #region

    protected void RestoreLastUser()
    {
        // Get my user
        bool connected = this.PreferencesManager.GetValue<bool>("UserConnected", false);
        // A stored UserJson is ignored unless "UserConnected" is true, which OnUserLoggedOut
        // resets.
        if (!connected) return;

        string userJson = this.PreferencesManager.GetValue<string>("UserJson", string.Empty);
        if (string.IsNullOrEmpty(userJson))
            return;
        var user = this.DeserializeUser(userJson);
        // The user is assigned directly rather than through SetCurrentUser, so restoring raises no
        // UserLoggedIn event and rewrites no preferences.
        Current.User = user;
    }
    public abstract IUser DeserializeUser(string jsonUser);
    public void SetCurrentUser(IUser? user, bool notify)
    {
        if (user != null && !string.IsNullOrWhiteSpace(user.Email))
        {
            PreferencesManager.Exist("UserEmail");
        }

        var previous = this.User;
        // User is cleared before the logout event, so handlers see IsAuthenticated as false.
        // Logout fires only when the previous user is another person: CheckUser replaces the
        // instance on each authenticated request, so the same user may come back as a copy.
        this.User = null;
        if (previous != null && previous.Id != user?.Id)
            this.OnUserLoggedOut(previous);

        // Assign user
        this.User = user;

        // With notify false the user is set in memory only: nothing is persisted and no login
        // event is raised. Example: previous Id 5, new copy Id 5 with notify true gives no logout
        // but a fresh login save.
        if (user == null) return;

        // Raise event if user is not null
        if (notify)
            this.OnUserLoggedIn(user);
    }
    protected virtual void OnUserLoggedIn(IUser user)
    {
        // Save Connection
        this.PreferencesManager.SetValue<bool>("UserConnected", true);
        // Stores the Login value, not Email, under the "UserEmail" key.
        this.PreferencesManager.SetValue<string>("UserEmail", user.Login);
        // The serialized user is what RestoreLastUser and CheckUser later deserialize; overrides
        // must call the base method or the session is not persisted.
        this.PreferencesManager.SetValue<string>("UserJson", JsonConvert.SerializeObject(user));

        // Event
        UserLoggedIn?.Invoke(this, user);
    }
    protected virtual void OnUserLoggedOut(IUser user)
    {
        // Delete connection data
        this.PreferencesManager.SetValue<bool>("UserConnected", false);
        this.PreferencesManager.SetValue<string>("UserEmail", null!);
        // Removing the access token alone makes IsAuthenticated false. "UserJson" is left in
        // place, and RestoreLastUser skips it because "UserConnected" is now false.
        this.PreferencesManager.SetValue<string>("AccessToken", null!);

        // Event
        UserLoggedOut?.Invoke(this, user);
    }
    public void OnAuthorisationRevoked()
    {
        this.LogWarn($"Token Authorisation has been revoked for current user");
        // Passing null with notify true raises UserLoggedOut for any current user, since null
        // never matches the previous user's Id.
        this.SetCurrentUser(null, true);
    }
    public async Task<UserCheck> CheckUser()
    {
        await semaphoreSlim.WaitAsync();
        UserCheck uc;
        try
        {

            IAuthenticationService authenticationService = ServiceProvider.GetRequiredService<IAuthenticationService>();
            // Release sits in finally so a failing check cannot block later callers; the exception
            // then propagates and the user is not reloaded.
            uc = await authenticationService.CheckUser();
        }
        finally
        {
            semaphoreSlim.Release();
        }
        // Runs outside the lock and replaces User with a fresh copy deserialized from preferences,
        // which is why SetCurrentUser compares Ids instead of instances.
        string userJson = PreferencesManager.GetValue<string>("UserJson", string.Empty);
        if (userJson != string.Empty)
        {
            var user = this.DeserializeUser(userJson);
            User = user;
        }


        return uc;
    }
    #endregion
    // Gestion du Statut de Connexion Internet
    #region

    public event EventHandler? NetworkRequired;
    public event EventHandler? NetworkStatusChanged;
    public event NetworkRequestFailedEventHandler? NetworkRequestFailed;
    protected virtual void OnNetworkStatusChanged()
    {
        NetworkStatusChanged?.Invoke(this, EventArgs.Empty);
    }
    public void RaiseNetworkRequired()
    {
        // Goes through LogWarn, so it is recorded only when the configured level is Warning or
        // lower.
        Log("Network is disconnected. Connexion required !", LogLevel.Warning);
        NetworkRequired?.Invoke(this, EventArgs.Empty);
    }
    public void RaiseNetworkRequestFailed(System.Net.Http.HttpRequestMessage request, System.Net.Http.HttpResponseMessage response)
    {
        // The request is passed as the first handler argument and the response as the second.
        this.NetworkRequestFailed?.Invoke(request, response);
    }

    #endregion
    // Instanciation View Model et Données Additionnelles
    #region

    public T CreateViewModel<T>()
    {
        // Resolves any registered type, not only view models; an unregistered T throws.
        return ServiceProvider.GetRequiredService<T>();
    }
    public DeviceInfo GetDeviceInfo()
    {
        if (_deviceInfo == null)
        {
            // Display and device data are read on the main thread. The cached result below relies
            // on InvokeOnMainThread having run the action before it returns.
            this.InvokeOnMainThread(() =>
            {
                _deviceInfo = new DeviceInfo
                {
                    AppBuildNumber = AppBuildNumber,
                    AppVersion = AppVersionCode,
                    Platform = Platform,
                    Width = Microsoft.Maui.Devices.DeviceDisplay.MainDisplayInfo.Width,
                    Height = Microsoft.Maui.Devices.DeviceDisplay.MainDisplayInfo.Height,
                    OSVersion = Microsoft.Maui.Devices.DeviceInfo.VersionString,
                    PixelRatio = Microsoft.Maui.Devices.DeviceDisplay.MainDisplayInfo.Density,
                    Model = Microsoft.Maui.Devices.DeviceInfo.Model,
                    Manufacturer = Microsoft.Maui.Devices.DeviceInfo.Manufacturer,
                    Idiom = Microsoft.Maui.Devices.DeviceInfo.Idiom.ToString()
                };
            });
        }
        return _deviceInfo!;
    }

    public byte[] GetLogsZip() {
        // Takes every .log file in DataFolder/Logs, including the one the file logger is writing.
        var files = Directory.GetFiles(Path.Combine(Current.DataFolder, "Logs"), "*.log");
        using var memory = new MemoryStream();
        // leaveOpen is true so the memory stream outlives the archive; the archive must be
        // disposed before ToArray because that is when the zip central directory is written.
        using (ZipArchive zip = new ZipArchive(memory, ZipArchiveMode.Create, true)) {
            foreach(var file in files) {
                try { 
                    zip.CreateEntryFromFile(file, Path.GetFileName(file), CompressionLevel.Fastest); 
                }catch (Exception ex)  {
                    Current.LogError(ex, $"Error adding file {file} to log zip");
                }
            }
        }
        return memory.ToArray();
    }
    private DeviceInfo? _deviceInfo;

    #endregion
    // Fonctions de Logs pour Paramètres Debugs
    #region

    public void LogDebug(string message)
    {
        if (GetLogLevelConfig() <= LogLevel.Debug)
        {
            LogAppCenter("[Log][Debug]  " + message);
            Logger.LogDebug(message);
        }
    }
    public void LogInfo(string message)
    {
        if (GetLogLevelConfig() <= LogLevel.Information)
        {
            LogAppCenter("[Log][Info]  " + message);
            Logger.LogInformation(message);
        }
    }
    public void LogWarn(string message)
    {
        if (GetLogLevelConfig() <= LogLevel.Warning)
        {
            LogAppCenter("[Log][Warn]  " + message);
            Logger.LogWarning(message);
        }
    }
    public void LogError(Exception ex, string? message = null, LogLevel level = LogLevel.Error)
    {
        var configLevel = GetLogLevelConfig();
        // The second test covers the first, so crash reports are sent whenever the configured
        // level is Critical or lower. Example: config Critical and level Error send a crash report
        // but write no file log.
        if (configLevel <= LogLevel.Error || configLevel <= LogLevel.Critical)
        {
            // Fire-and-forget; the caller does not wait for App Center.
            TaskHelper.RunInBackground(async () =>
            {
                if (await Crashes.IsEnabledAsync())
                {
                    Crashes.TrackError(ex, new Dictionary<string, string>
                    {
                        { "message", message! },
                        { "level",  level.ToString() }
                    });
                }
            });
        }
        // Critical entries return after LogCritical so they are not logged a second time as
        // errors.
        if (level == LogLevel.Critical && configLevel <= LogLevel.Critical)
        {
            Logger.LogCritical(ex, message);
            return;
        }
        if (configLevel <= LogLevel.Error)
        {
            Logger.LogError(ex, message);
            return;
        }
    }
    public void LogAppCenter(string name, IDictionary<string, string>? properties = null)
    {
        // Fire-and-forget; the whole prefixed message becomes the event name, and nothing is sent
        // when Analytics is disabled.
        TaskHelper.RunInBackground(async () =>
        {
            if (await Analytics.IsEnabledAsync())
            {
                Analytics.TrackEvent(name, properties);
            }
        });
    }
    public void Log(string message, LogLevel level = LogLevel.Information)
    {
        switch (level)
        {
            case LogLevel.Debug:
                LogDebug(message);
                break;
            case LogLevel.Warning:
                LogWarn(message);
                break;
            case LogLevel.Error:
            case LogLevel.Critical:
                // Error and Critical messages go to LogError with no exception object, carrying
                // the requested level.
                LogError(null!, message, level);
                break;

            default:
                // Trace, Information and None all end up here.
                LogInfo(message);
                break;
        }
    }
    public LogLevel GetLogLevelConfig()
    {
        // Accepts enum names and numeric strings: "Warning" (or "3") makes LogDebug and LogInfo
        // return without logging while LogWarn and LogError still write.
        if (Enum.TryParse<LogLevel>(AppSettingsService.Settings.Get<string>("logLevel"), out LogLevel level))
        {
            return level;
        }
        // A missing or unparseable setting falls back to Trace, the lowest level, so every log
        // call passes its level check.
        return LogLevel.Trace;
    }

    #endregion
    #region

    private bool CheckHasToken()
    {
        var token = PreferencesManager.GetValue<string>("AccessToken", string.Empty);
        var user = User;

        return user != null && !string.IsNullOrEmpty(token);
    }

    #endregion
}
