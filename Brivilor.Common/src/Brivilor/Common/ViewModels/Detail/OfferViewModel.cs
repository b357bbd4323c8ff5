/*
 * Loads a partner's price offers into Offers through the DETAIL_PAGE cache under an OFFERS_ key
 * for each entity id. It passes forceReload on as the cache's forceLoad flag, then logs an
 * analytics event.
 */
using Brivilor.Core.Bindable;
using Brivilor.Common.Services.GlobalApi;
using Microsoft.Extensions.Logging;
using Brivilor.Common.Services.Cache;
using Brivilor.Core;
using Brivilor.Common.Models.Brivilor;
using Brivilor.Common.Services;

namespace Brivilor.Common.ViewModels.Detail
{
    public class OfferViewModel : BaseViewModel
    {
        private readonly IRefitPriceService _priceService;

        public List<Price> Offers { get; set; }

        public OfferViewModel(IRefitPriceService priceService)
        {
            _priceService = priceService;
        }

        public async Task Initialize(Guid entiteId, bool forceReload)
        {
            try
            {
                Offers = await CacheServiceExtensions.GetValueAsync(
                    "DETAIL_PAGE",
                    async () => (await _priceService.GetPrice(entiteId))?.Content,
                    $"OFFERS_{entiteId}",
                    forceLoad: forceReload);

                App.Current.LogAppCenter("[OfferViewModel][Init] Show Offer", new Dictionary<string, string>{
                    { "IdAsso", entiteId.ToString() }
                });
            }
            catch (Exception ex)
            {
                // Any failure, whether in the fetch or in the log call, is logged and swallowed,
                // and Offers keeps its previous value.
                App.Current.LogError(ex);
            }
        }
    }
}
