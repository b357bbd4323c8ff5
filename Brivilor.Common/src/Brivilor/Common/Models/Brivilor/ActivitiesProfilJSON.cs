/*
 * Holds an activity's contact numbers, email, website and social profile links as plain strings,
 * with no format checks.
 */
namespace Brivilor.Common.Models.Brivilor
{
	public class ActivitiesProfilJSON
	{
		public string Phone_number { get; set; }
		public string Fax_number { get; set; }
		public string Mobile_number { get; set; }
		public string Email { get; set; }
		public string Website_url { get; set; }
		public string Fb_profil { get; set; }
		public string Twitter_profil { get; set; }
	}
}
