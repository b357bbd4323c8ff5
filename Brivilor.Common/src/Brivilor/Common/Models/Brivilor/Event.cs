/*
 * Extends a news item with an optional price, a URL, begin and end times, a free-text schedule,
 * and an optional position and address.
 */
namespace Brivilor.Common.Models.Brivilor
{
    public class Event : News
    {
        public decimal? Price { get; set; }
        public string Url { get; set; }
        public DateTime BeginDate { get; set; }
        public DateTime EndDate { get; set; }
        public string Schedule { get; set; }
        public double? Latitude { get; set; }
        public double? Longitude { get; set; }
        public string Address { get; set; }
        public string City { get; set; }
        public string ZipCode { get; set; }
    }
}
