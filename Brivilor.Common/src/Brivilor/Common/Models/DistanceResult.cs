/*
 * Travel distance and duration between two positions for one transport mode, each as a value and
 * text.
 */
namespace Brivilor.Common.Models
{
	public class DistanceResult
	{
		public GpsPosition From { get; set; }
		public GpsPosition To { get; set; }

		public ValueText Duration { get; set; }
		public ValueText Distance { get; set; }
		public TransportModeEnum TransportMode { get; set; }
	}
}
