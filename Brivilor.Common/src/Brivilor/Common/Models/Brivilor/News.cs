/*
 * Describes a published article with title, content, summary, optional media and its group,
 * flagged for public and adherent visibility.
 */
namespace Brivilor.Common.Models.Brivilor
{
	public class News
	{
		public Guid Id { get; set; }
		public string Titre { get; set; }
		public string Contenu { get; set; }
		public string Resume { get; set; }
		public DateTime PublicationDate { get; set; }
		public Guid? MediaId { get; set; }
		public Guid GroupId { get; set; }
		public bool Public { get; set; }
		public bool Adherent { get; set; }
	}
}
