/*
 * Describes a node in a category tree: its node, parent node and level, child list, counts, pin,
 * media and Handi flag.
 */
using Brivilor.Common.Models.Brivilor.Enum;

namespace Brivilor.Common.Models.Brivilor
{
	public class Categorie
	{
		public Guid Id { get; set; }
		public string Node { get; set; }
		public int NodeLevel { get; set; }
		public string ParentNode { get; set; }
		public string Name { get; set; }
		public string Class { get; set; }
		public Pins Pins { get; set; }
		public List<Categorie> SubCategories { get; set; }
		public int Priority { get; set; }
		public int NbChild { get; set; }
		/// <summary>
		/// AllowAllCountrySearch returns true when this is 50 or fewer.
		/// </summary>
		public int NbAct { get; set; }
		public List<CategorieMedia> Media { get; set; }
		public bool Handi { get; set; }
	}
}
