/*
 * Describes a partner with its adherents, groups, activities and schedules as plain lists.
 */
namespace Brivilor.Common.Models.Brivilor
{
	public class Partenaire
	{
		public Guid Id { get; set; }
		public String Name { get; set; }
		public List<Adherent> Adherents { get; set; }
		public List<GroupAdherent> Groups { get; set; }
		public List<ActiviteAdherent> Activites { get; set; }
		public List<ScheduleAdherent> Schedules { get; set; }
	}
}
