/*
 * A latitude and longitude pair with no range checks.
 */
namespace Brivilor.Common.Models
{
	public class GpsPosition
	{
		public double Latitude { get; set; }
		public double Longitude { get; set; }
	}
}
