/*
 * Joins an entity to a media item, tagged with its image type.
 */
using Brivilor.Common.Models.Brivilor.Enum;

namespace Brivilor.Common.Models.Brivilor
{
	public class EntiteMedia
	{
		public Guid IdEntite { get; set; }
		public Guid IdMedia { get; set; }
		public MediaImageTypeEnum TypeMedia { get; set; }
	}
}
