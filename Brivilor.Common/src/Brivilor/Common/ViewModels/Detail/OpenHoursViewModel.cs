/*
 * Loads a partner's opening hours into OpenHours through the DETAIL_PAGE cache under an OPENHOURS_
 * key for each entity id, then logs an analytics event. Failures are logged and leave the list
 * unchanged.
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
    public class OpenHoursViewModel : BaseViewModel
    {
        private readonly IRefitOpenHoursService _openHoursService;

        public List<OpenHours> OpenHours { get; set; }

        public OpenHoursViewModel(IRefitOpenHoursService openHoursService)
        {
            _openHoursService = openHoursService;
        }

        public async Task Initialize(Guid entiteId, bool forceReload)
        {
            try
            {
                // This service takes the id as a string, so the Guid is converted for both the
                // request and the cache key. The key text matches the interpolated Guids used by
                // the other detail view models.
                OpenHours = await CacheServiceExtensions.GetValueAsync(
                    "DETAIL_PAGE",
                    async () => (await _openHoursService.GetOpenHours(entiteId.ToString()))?.Content,
                    $"OPENHOURS_{entiteId.ToString()}",
                    forceLoad: forceReload);

                App.Current.LogAppCenter("[OpenHoursViewModel][Init] Show OpenHour", new Dictionary<string, string>{
                    { "IdAsso", entiteId.ToString() }
                });
            }
            catch (Exception ex)
            {
                App.Current.LogError(ex);
            }
        }
    }
}
