#pragma warning disable
namespace Refit.Implementation
{
    internal static partial class Generated
    {
        /// <summary>
        /// Hands each client above to Refit, so that RestService.For returns it for its
        /// interface (the calls still go through the reflection request builder).
        /// </summary>
        [global::System.Runtime.CompilerServices.ModuleInitializer]
        internal static void RegisterClients()
        {
            // The type argument and the class built in the lambda go in pairs: the class must
            // implement that interface, since Refit hands the result back as it.
            global::Refit.RestService.RegisterGeneratedFactory<global::Brivilor.Common.Services.GlobalApi.IRefitOpenHoursService>((client, requestBuilder) => new BrivilorCommonServicesGlobalApiIRefitOpenHoursService(client, requestBuilder));
            global::Refit.RestService.RegisterGeneratedFactory<global::Brivilor.Common.Services.GlobalApi.IRefitPriceService>((client, requestBuilder) => new BrivilorCommonServicesGlobalApiIRefitPriceService(client, requestBuilder));
            // Profile: the interface FavoritesHelper asks for the signed-in user's favourite ids.
            global::Refit.RestService.RegisterGeneratedFactory<global::Brivilor.Common.Services.GlobalApi.IRefitProfileService>((client, requestBuilder) => new BrivilorCommonServicesGlobalApiIRefitProfileService(client, requestBuilder));
            global::Refit.RestService.RegisterGeneratedFactory<global::Brivilor.Common.Services.GlobalApi.IRefitScheduleService>((client, requestBuilder) => new BrivilorCommonServicesGlobalApiIRefitScheduleService(client, requestBuilder));
            global::Refit.RestService.RegisterGeneratedFactory<global::Brivilor.Common.Services.GlobalApi.IRefitSearchService>((client, requestBuilder) => new BrivilorCommonServicesGlobalApiIRefitSearchService(client, requestBuilder));
            global::Refit.RestService.RegisterGeneratedFactory<global::Brivilor.Common.Services.Medias.IRefitMediaService>((client, requestBuilder) => new BrivilorCommonServicesMediasIRefitMediaService(client, requestBuilder));
            // Address: SearchItinaryViewModel reads the travel time and distance per transport
            // mode between two positions through it.
            global::Refit.RestService.RegisterGeneratedFactory<global::Brivilor.Common.Services.GlobalApi.IRefitAddressService>((client, requestBuilder) => new BrivilorCommonServicesGlobalApiIRefitAddressService(client, requestBuilder));
            global::Refit.RestService.RegisterGeneratedFactory<global::Brivilor.Common.Services.GlobalApi.IRefitAdherentService>((client, requestBuilder) => new BrivilorCommonServicesGlobalApiIRefitAdherentService(client, requestBuilder));
            // Categories: CategoryHelper reads the whole category tree through it, which it then
            // flattens and caches.
            global::Refit.RestService.RegisterGeneratedFactory<global::Brivilor.Common.Services.GlobalApi.IRefitCategoriesService>((client, requestBuilder) => new BrivilorCommonServicesGlobalApiIRefitCategoriesService(client, requestBuilder));
            global::Refit.RestService.RegisterGeneratedFactory<global::Brivilor.Common.Services.GlobalApi.IRefitEmailService>((client, requestBuilder) => new BrivilorCommonServicesGlobalApiIRefitEmailService(client, requestBuilder));
            // Entite: NotificationsViewModel reads the structures of a whole page of notifications
            // through it in one call.
            global::Refit.RestService.RegisterGeneratedFactory<global::Brivilor.Common.Services.GlobalApi.IRefitEntiteService>((client, requestBuilder) => new BrivilorCommonServicesGlobalApiIRefitEntiteService(client, requestBuilder));
            // Features: FeaturesHelper reads the feature types through it once, then links each
            // feature to its type.
            global::Refit.RestService.RegisterGeneratedFactory<global::Brivilor.Common.Services.GlobalApi.IRefitFeaturesService>((client, requestBuilder) => new BrivilorCommonServicesGlobalApiIRefitFeaturesService(client, requestBuilder));
            global::Refit.RestService.RegisterGeneratedFactory<global::Brivilor.Common.Services.GlobalApi.IRefitNewsEventService>((client, requestBuilder) => new BrivilorCommonServicesGlobalApiIRefitNewsEventService(client, requestBuilder));
            // Notification: NotificationsViewModel pages the notifications and marks them read or
            // unread through it.
            global::Refit.RestService.RegisterGeneratedFactory<global::Brivilor.Common.Services.GlobalApi.IRefitNotificationService>((client, requestBuilder) => new BrivilorCommonServicesGlobalApiIRefitNotificationService(client, requestBuilder));
            // The authentication client, like the media client above, comes from its own namespace
            // rather than GlobalApi, but it registers the same way.
            global::Refit.RestService.RegisterGeneratedFactory<global::Brivilor.Common.Services.Authentication.IRefitAuthent>((client, requestBuilder) => new BrivilorCommonServicesAuthenticationIRefitAuthent(client, requestBuilder));
        }
    }
}
