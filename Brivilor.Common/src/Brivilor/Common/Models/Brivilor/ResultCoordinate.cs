/*
 * Wraps a single text label for a coordinate result.
 */
namespace Brivilor.Common.Models.Brivilor
{
	public class ResultCoordinate
	{
		public string Label { get; set; }
	}
}
