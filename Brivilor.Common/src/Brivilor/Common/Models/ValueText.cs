/*
 * A nullable numeric value alongside its text form.
 */
namespace Brivilor.Common.Models
{
	public class ValueText
	{
		public long? Value { get; set; }
		public string Texte { get; set; }
	}
}
