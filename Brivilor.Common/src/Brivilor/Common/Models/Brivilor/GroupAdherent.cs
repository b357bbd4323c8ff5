/*
 * Describes a partner's member group, which may be dynamic with a config identifier and filter
 * value, and the config entries those dynamic filters refer to.
 */
namespace Brivilor.Common.Models.Brivilor
{
	public class GroupAdherent
	{
		public Guid Id { get; set; }
		public String Libeller { get; set; }
		public Guid IdImage { get; set; }
		public Boolean Dynamic { get; set; }
		public String IdDynamicConfig { get; set; }
		public String DynamicValueFiltre { get; set; }
		public Guid PartenaireId { get; set; }
		public Partenaire Partenaire { get; set; }
		public List<DynamicConfigAdherent> DynamicConfig { get; set; }
		public List<Array> Adherents { get; set; }
	}

	public class DynamicConfigAdherent
	{
		public Guid Id { get; set; }
		public String Libeller { get; set; }
		public String ValueFiltre { get; set; }
	}
}
