/*
 * Pairs an activity identifier with its label for adherent records.
 */
namespace Brivilor.Common.Models.Brivilor
{
	public class ActiviteAdherent
	{
		public Guid Id { get; set; }
		public string Libeller { get; set; }
	}
}
