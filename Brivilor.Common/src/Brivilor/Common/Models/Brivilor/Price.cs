/*
 * A named, described price stored as a float amount with its price type.
 */
using Brivilor.Common.Models.Brivilor.Enum;

namespace Brivilor.Common.Models.Brivilor
{
	public class Price
	{
		public Guid Id { get; set; }
		public string Name { get; set; }
		public string Description { get; set; }
		public float PriceValue { get; set; }
		public PriceTypeEnum TypePrice{ get; set; }
	}

	
}
