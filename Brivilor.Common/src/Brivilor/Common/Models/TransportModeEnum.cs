/*
 * Transport modes with explicit values from 1, so zero names none.
 */
namespace Brivilor.Common.Models
{
	public enum TransportModeEnum
	{
		Bicycle = 1,
		Walk = 2,
		PublicTransport = 3,
		Car = 4
	}
}
