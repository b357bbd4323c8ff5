/*
 * Carries the single Class string used by Pins.
 */
namespace Brivilor.Common.Models.Brivilor
{
	public class Set
	{
        public string Class { get; set; }
    }
}
