/*
 * Builds the app's dependency-injection container at startup. ConfigureApplicationServices creates
 * one HTTP handler, then registers the authentication Refit client, the gateway Refit clients and
 * their wrapper services, the shared media, cache and preference services, the view models and the
 * auth provider array. Settings are read and HttpClient instances are built while registering, so
 * configuration values stay fixed for the life of the container and a malformed base URL fails at
 * this point rather than on first use. Both HttpClients share the single handler, and each Refit
 * interface is a singleton wrapping one of those two clients. ConfigureApplicationProvider is a
 * pass-through hook.
 */
using System;
using Microsoft.Extensions.DependencyInjection;
using Brivilor.Auth.External.Configurations;
using Brivilor.Common.Services;
using Brivilor.Common.Services.Authentication;
using Brivilor.Common.Services.Cache;
using Brivilor.Common.Services.GlobalApi;
using Brivilor.Common.Services.Http;
using Brivilor.Common.Services.Medias;
using Brivilor.Common.ViewModels;
using Brivilor.Common.ViewModels.Components;
using Brivilor.Common.ViewModels.Detail;
using Brivilor.Core.Services.Authentication;
using Brivilor.Core.Services.Settings;
using Brivilor.XamarinCore.Configurations;
using Refit;
using Brivilor.Core.Services.Preference;
using PreferencesManager = Brivilor.Core.Services.Preference.PreferencesManager;
using System.Net.Http;

namespace Brivilor.Common;

public static class Module
{
    /// <summary>
    ///     Configure les services de l'application
    /// </summary>
    public static ServiceCollection ConfigureApplicationServices(ServiceCollection services)
    {
        // A single handler instance is passed to both HttpClients below, so authentication and
        // gateway traffic go through the same handler object.
        var handler = GetHandler();

        // The order of these calls matters only if two of them registered the same service type,
        // in which case the later registration wins on resolution; the sets registered below do
        // not overlap.
        ConfigureRefitServices(services, handler);
        RegisterGateAwayRefitServices(services, handler);

        ConfigureSharedServices(services);

        RegisterViewModels(services);

        RegisterConfiguration(services);

        // The same collection instance is filled in place and returned, so callers can chain on it
        // or ignore the return value.
        return services;
    }

    /// <summary>
    ///     Register app sepecific config objects in service collection
    /// </summary>
    private static void RegisterConfiguration(ServiceCollection services)
    {
        // The "AuthProviders" section is read as an array, and AddSingleton infers
        // AuthConfiguration[] from it, so consumers must request the array type.
        var authProviders = AppSettingsService.Settings.Get<AuthConfiguration[]>("AuthProviders");
        services.AddSingleton(authProviders);
    }


    /// <summary>
    ///     Obtient le handler Http utilisé par les services externe
    /// </summary>
    private static HttpClientHandler GetHandler()
    {
        // Each call builds a new handler, and ConfigureApplicationServices calls this once, which
        // is why both clients end up sharing it.
        var handler = new CustomHttpClientHandler(null);
        return handler;
    }

    private static void RegisterViewModels(ServiceCollection services)
    {
        // AppViewModel is registered through a factory that returns the BrivilorViewModel
        // singleton, so both types resolve to one object instead of two separate singletons. The
        // search criteria dialog, user addresses, notification count and contact view models are
        // also singletons and keep their state across resolutions; every other view model here is
        // transient and built fresh on each resolution.
        services
            .AddSingleton<BrivilorViewModel>()
            .AddSingleton<Core.ViewModels.AppViewModel>(provider => provider.GetRequiredService<BrivilorViewModel>())

            #region Components

            .AddTransient<SearchCriteriaLocationViewModel>()
            .AddTransient<SearchCriteriaCategoryViewModel>()
            .AddTransient<SearchCriteriaDistanceViewModel>()
            .AddTransient<SearchCriteriaFeaturesViewModel>()

            #endregion

            #region Dialogs

            .AddSingleton<ViewModels.SearchCriteria.SearchCriteriaViewModel>()

            #endregion

            #region Main

            .AddTransient<SearchResultViewModel>()
            .AddTransient<SearchFavoritesViewModel>()
            .AddTransient<SearchItinaryViewModel>()

            #endregion

            #region Detail

            .AddTransient<EntitieViewModel>()
            .AddTransient<OfferViewModel>()
            .AddTransient<NewsViewModel>()
            .AddTransient<OpenHoursViewModel>()
            .AddTransient<ContactDetailViewModel>()
            .AddTransient<ScheduleViewModel>()
            
            #endregion

            #region UserProfile

            .AddTransient<UserProfilViewModel>()
            .AddTransient<UserPasswordViewModel>()
            .AddTransient<UserActivitiesViewModel>()
            .AddSingleton<UserAddressesViewModel>()
            .AddTransient<EditAddressViewModel>()
            .AddTransient<UserFamilyViewModel>()
            .AddTransient<EditFamilyMemberInfoViewModel>()
            .AddTransient<EditFamilyMemberProfilViewModel>()
            .AddTransient<NotificationsViewModel>()
            .AddSingleton<NotificationsCountViewModel>()
            .AddSingleton<BrivilorContactViewModel>()
            
            #endregion

            #region Adhésion

            .AddTransient<InvitAssoViewModel>()
            .AddTransient<EmailValidationViewModel>()
            .AddTransient<PasswordResetViewModel>()
            .AddTransient<AdhesionsViewModel>()
            .AddTransient<AddAdhesionViewModel>();

        #endregion
    }

    /// <summary>
    ///     Configure les service rest de base
    /// </summary>
    private static void ConfigureRefitServices(ServiceCollection services, HttpClientHandler handler)
    {
        // This configuration supplies the auth client's base URL and is also registered below as a
        // singleton, so the object injected elsewhere is the same one read here.
        var config = AppSettingsService.Settings.Get<AuthenticationConfiguration>();

        // new Uri throws if BaseUrl is null or not an absolute URI, so a bad setting stops startup
        // here.
        var httpClientPool = new CustomHttpClient(handler)
        {
            BaseAddress = new Uri(config.BaseUrl)
        };
        // A 30-minute timeout replaces HttpClient's default of 100 seconds for every call made
        // through this client.
        httpClientPool.Timeout = TimeSpan.FromMinutes(30);

        // The factory runs on first resolution but captures the client already built above, so the
        // one IRefitAuthent proxy always uses that client and its base address.
        services.AddSingleton<IRefitAuthent>(_ =>
                RestService.For<IRefitAuthent>(httpClientPool))
            .AddSingleton(config)
            .AddSingleton<IAuthenticationService, BrivilorAuthenticationService>();
    }

    /// <summary>
    /// Returns the given provider unchanged and performs no further setup.
    /// </summary>
    public static ServiceProvider ConfigureApplicationProvider(ServiceProvider provider)
    {
        return provider;
    }

    private static void RegisterGateAwayRefitServices(ServiceCollection services, HttpClientHandler handler)
    {
        var gateAwayConfiguration = AppSettingsService.Settings.Get<GateAwayConfiguration>();

        // The URL is parsed once so it can serve both as the base address and as the source of the
        // Host header.
        var gateAwayServiceUrl = new Uri(gateAwayConfiguration.BaseUrl);

        var httpClientGateAway = new CustomHttpClient(handler)
        {
            BaseAddress = gateAwayServiceUrl
        };
        httpClientGateAway.DefaultRequestHeaders.Host = gateAwayServiceUrl.Host;
        httpClientGateAway.Timeout = TimeSpan.FromMinutes(30);

        // Every gateway Refit interface wraps httpClientGateAway and shares its base address, Host
        // header and timeout. SearchService, ProfileService and AdherentService are registered by
        // type, so the container builds them and supplies whatever registered services their
        // constructors ask for.
        services
            .AddSingleton(gateAwayConfiguration)
            .AddSingleton<IRefitSearchService>(_ =>
                RestService.For<IRefitSearchService>(httpClientGateAway))
            .AddSingleton<SearchService>()
            .AddSingleton<ProfileService>()
            .AddSingleton<AdherentService>()

            .AddSingleton<IRefitCategoriesService>(_ =>
                RestService.For<IRefitCategoriesService>(httpClientGateAway))
            .AddSingleton<IRefitAddressService>(_ =>
                RestService.For<IRefitAddressService>(httpClientGateAway))
            .AddSingleton<IRefitProfileService>(_ =>
                RestService.For<IRefitProfileService>(httpClientGateAway))
            .AddSingleton<IRefitEntiteService>(_ =>
                RestService.For<IRefitEntiteService>(httpClientGateAway))
            .AddSingleton<IRefitFeaturesService>(_ =>
                RestService.For<IRefitFeaturesService>(httpClientGateAway))
            .AddSingleton<IRefitNewsEventService>(_ =>
                RestService.For<IRefitNewsEventService>(httpClientGateAway))
            .AddSingleton<IRefitPriceService>(_ =>
                RestService.For<IRefitPriceService>(httpClientGateAway))
            .AddSingleton<IRefitOpenHoursService>(_ =>
                RestService.For<IRefitOpenHoursService>(httpClientGateAway))
            .AddSingleton<IRefitEmailService>(_ =>
                RestService.For<IRefitEmailService>(httpClientGateAway))
            .AddSingleton<IRefitScheduleService>(_ =>
                RestService.For<IRefitScheduleService>(httpClientGateAway))
            .AddSingleton<IRefitNotificationService>(_ =>
                RestService.For<IRefitNotificationService>(httpClientGateAway))
            .AddSingleton<IRefitMediaService>(_ =>
                RestService.For<IRefitMediaService>(httpClientGateAway))
            .AddSingleton<IRefitAdherentService>(_ =>
                RestService.For<IRefitAdherentService>(httpClientGateAway));
    }

    private static void ConfigureSharedServices(ServiceCollection services)
    {
        // The media configuration is read once and captured by the factory, so MediaService is
        // constructed directly with it instead of by the container. The remaining shared services
        // are container-built singletons.
        var mediaConfiguration = AppSettingsService.Settings.Get<MediaServiceConfiguration>();
        services.AddSingleton<IMediaService, MediaService>(_ => new MediaService(mediaConfiguration))
            .AddSingleton<FavoritesService>()
            .AddSingleton<ICacheService, SQLiteCacheService>()
            .AddSingleton<IPreferencesManager, PreferencesManager>()
            .AddSingleton<PreferencesService>();
    }
}
