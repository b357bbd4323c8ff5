/*
 * Describes a member with identity, contact and postal fields, their membership, groups,
 * activities and schedules, and the partner and entity they belong to.
 */
namespace Brivilor.Common.Models.Brivilor
{
	public class Adherent
	{
		public Guid Id { get; set; }
		public string Gender { get; set; }
		public String FirstName { get; set; }
		public String LastName { get; set; }
		public String Email { get; set; }
		public string Adresse1 { get; set; }
		public string Adresse2 { get; set; }
		public string ZipCode { get; set; }
		public string City { get; set; }
		public string Country { get; set; }
		/// <summary>
		/// Birthday is not nullable, so an unset value reads as DateTime.MinValue.
		/// </summary>
		public DateTime Birthday { get; set; }
		public string Mobile { get; set; }
		public string Phone { get; set; }
		public string Sex { get; set; }
		public Adhesion Adhesion { get; set; }
		public List<GroupAdherent> Groups { get; set; }
		public List<ActiviteAdherent> Activites { get; set; }
		public List<ScheduleAdherent> Schedules { get; set; }
		/// <summary>
		/// PartenaireId and Partenaire are separate auto-properties; setting one does not update
		/// the other.
		/// </summary>
		public Guid PartenaireId { get; set; }
		public Partenaire Partenaire { get; set; }
		public Entite Entite { get; set; }
		public String CodeInvite { get; set; }
		public Boolean SendInvit { get; set; }
	}
}
