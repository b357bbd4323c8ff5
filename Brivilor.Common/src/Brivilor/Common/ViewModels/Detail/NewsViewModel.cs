/*
 * Fetches a partner's news and events through the shared DETAIL_PAGE cache, each under its own key
 * built from the entity id. It logs an analytics event once both are loaded.
 */
using Microsoft.Extensions.Logging;
using Brivilor.Common.Models.Brivilor;
using Brivilor.Common.Services;
using Brivilor.Common.Services.Cache;
using Brivilor.Common.Services.GlobalApi;
using Brivilor.Core;
using Brivilor.Core.Bindable;

namespace Brivilor.Common.ViewModels.Detail
{
    public class NewsViewModel : BaseViewModel
    {
        private readonly IRefitNewsEventService _newsEventService;

        public List<News> NewsList { get; set; }

        public List<Models.Brivilor.Event> EventsList { get; set; }

        public NewsViewModel(IRefitNewsEventService newsEventService)
        {
            _newsEventService = newsEventService;
        }

        public async Task Initialize(Guid entiteId, bool forceReload)
        {
            try
            {
                NewsList = await CacheServiceExtensions.GetValueAsync(
                    "DETAIL_PAGE",
                    async () => (await _newsEventService.GetAllNews(entiteId, false))?.Content,
                    $"NEWS_{entiteId}",
                    forceLoad: forceReload);

                // Runs after the news fetch, so an exception there leaves EventsList unchanged and
                // skips the analytics log.
                EventsList = await CacheServiceExtensions.GetValueAsync(
                    "DETAIL_PAGE",
                    async () => (await _newsEventService.GetAllEvent(entiteId, false))?.Content,
                    $"EVENTS_{entiteId}",
                    forceLoad: forceReload);

                App.Current.LogAppCenter("[NewsViewModel][Init] Show News/Event", new Dictionary<string, string>{
                    { "IdAsso", entiteId.ToString() }
                });

            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so callers can only see a failed load as lists
                // that are still null or stale.
                App.Current.LogError(ex);
            }
        }
    }
}
