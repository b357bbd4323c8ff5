/*
 * Holds an entity's contact channels, social profile links and free-text description fields, plus
 * an Import flag and LienInscription, all as unvalidated strings.
 */
namespace Brivilor.Common.Models.Brivilor
{
	public class EntiteProfilJSON
	{
		public string Phone_number { get; set; }
		public string Fax_number { get; set; }
		public string Mobile_number { get; set; }
		public string Email { get; set; }
		public string Website_url { get; set; }
		public string Fb_profil { get; set; }
		public string Twitter_profil { get; set; }
		public string Insta_profil { get; set; }
		public string Youtube_profil { get; set; }
		public string Description { get; set; }
		public string Motdupresident { get; set; }
		public bool Import { get; set; }
		public String LienInscription { get; set; }
	}
}
