/*
 * Pin styling: a Set and a font icon class.
 */
namespace Brivilor.Common.Models.Brivilor
{
	public class Pins
	{
        public Set Set { get; set; }

        public string FontIconClass { get; set; }
    }
}
