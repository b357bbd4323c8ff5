/*
 * Links a user, an optional profile and an adherent in one membership, with a validity flag.
 */
namespace Brivilor.Common.Models.Brivilor
{
	public class Adhesion
	{
		public Guid Id { get; set; }
		public Guid IdUser { get; set; }
		public Guid? IdProfil { get; set; }

		public bool Valide { get; set; }

		public Guid IdAdherent { get; set; }
		public Adherent Adherent { get; set; }

		public Entite Partenaire { get; set; }

		public UserProfil Profil { get; set; }
	}
}
