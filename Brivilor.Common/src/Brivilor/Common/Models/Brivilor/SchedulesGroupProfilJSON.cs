/*
 * Holds a schedule group's name, description, online flag and URLs, price kind with a float
 * amount, and an optional media id.
 */
using Brivilor.Common.Models.Brivilor.Enum;

namespace Brivilor.Common.Models.Brivilor
{
	public class SchedulesGroupProfilJSON
	{
		public string Name { get; set; }
		public string Description { get; set; }
		public bool Online { get; set; }
		public string UrlOnlineSchedule { get; set; }
		public string UrlInscriptionSchedule { get; set; }
		public SchedulePriceTypeEnum Price { get; set; }
		public float PriceValue { get; set; }
		public Guid? MediaId { get; set; }
    }
}
