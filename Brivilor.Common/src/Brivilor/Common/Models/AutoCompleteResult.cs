/*
 * Holds one autocomplete hit: a place identifier and its structured text.
 */
namespace Brivilor.Common.Models
{
	public class AutoCompleteResult
	{
		public string PlaceId { get; set; }
		public string StructuredResult { get; set; }
	}
}
