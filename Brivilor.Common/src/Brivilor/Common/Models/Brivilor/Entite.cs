/*
 * Describes an organisation with registration numbers, Premium, Freemium and Available flags, a
 * contact profile, and its addresses, activities, opening hours and media.
 */
namespace Brivilor.Common.Models.Brivilor
{
	public class Entite
	{
		public Guid Id { get; set; }
		public string Name { get; set; }
		public string Siren_Number { get; set; }
		public string Rna_Number { get; set; }
		public bool Premium { get; set; }
		public bool Freemium { get; set; }
		public bool Available { get; set; }
		public EntiteProfilJSON Profil { get; set; }
		public string TypeUser { get; set; }
		public List<Address> Address { get; set; }
		public List<Activities> Activities { get; set; }
		public List<OpenHours> OpenHours { get; set; }
		public List<EntiteMedia> Media { get; set; }
	}
}
