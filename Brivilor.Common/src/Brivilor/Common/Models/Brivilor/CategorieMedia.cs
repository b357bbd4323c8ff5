/*
 * Joins a category to a media item, tagged with a media image type.
 */
using Brivilor.Common.Models.Brivilor.Enum;

namespace Brivilor.Common.Models.Brivilor
{
	public class CategorieMedia
	{
		public Guid IdCategorie { get; set; }
		public Guid IdMedia { get; set; }
		public MediaImageTypeEnum TypeMedia { get; set; }
	}
}
