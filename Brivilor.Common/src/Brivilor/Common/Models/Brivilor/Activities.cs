/*
 * Describes an activity with its contact profile, categories, addresses, schedule groups and
 * owning entity; Creation_Date stays null when unset.
 */
namespace Brivilor.Common.Models.Brivilor
{
	public class Activities
	{
		public Guid Id { get; set; }
		public string Name { get; set; }
		public string Description { get; set; }
		public ActivitiesProfilJSON Profil { get; set; }
		public List<Categorie> Categories { get; set; }
		public bool Handi { get; set; }
		public List<Address> Address { get; set; }
		public List<SchedulesGroup> SchedulesGroup { get; set; }
		public bool Inactive { get; set; }
		public DateTime? Creation_Date { get; set; }
		public Entite Entite { get; set; }
	}
}
