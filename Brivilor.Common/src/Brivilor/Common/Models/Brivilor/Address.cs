/*
 * Stores one typed address for a profile, with nullable coordinates, so an address may carry no
 * position at all.
 */
using Brivilor.Common.Models.Brivilor.Enum;

namespace Brivilor.Common.Models.Brivilor
{
	public class Address
	{
		public Guid Id { get; set; }
		public Guid ProfileId { get; set; }
		public AddressTypeEnum TypeAddress { get; set; }
		public string Name { get; set; }
		public string Address_1 { get; set; }
		public string Zip_Code { get; set; }
		public string City { get; set; }
		public double? Latitude_Localisation { get; set; }
		public double? Longitude_Localisation { get; set; }
		public DateTime? Creation_Date { get; set; }
	}
}
