/*
 * One search hit: an entity with its matched address, activities, categories and logo, plus paging
 * totals, the address distance and premium and favourite flags.
 */
using Brivilor.Common.Models.Brivilor;

namespace Brivilor.Common.Models
{
	public class SearchResult
	{
		public Entite Entite { get; set; }
		public Address Address { get; set; }
		public List<Activities> Activities { get; set; }
		public List<Categorie> Categories { get; set; }
		public EntiteMedia Logo { get; set; }
		public int TotalResult { get; set; }
		public int PageNumber { get; set; }
		public int PageSize { get; set; }
		public double Address_Distance { get; set; }
		public bool Premium { get; set; }
		public bool Favorite { get; set; }
	}
}
