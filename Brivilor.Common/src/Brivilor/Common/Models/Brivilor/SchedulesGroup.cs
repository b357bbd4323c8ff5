/*
 * Groups schedules for one activity, with a profile, recurrence rules, formatted details,
 * features, feature types, addresses, and Handi and Inactive flags.
 */
namespace Brivilor.Common.Models.Brivilor
{
	public class SchedulesGroup
	{
		public Guid Id { get; set; }
		public Guid IdActivities { get; set; }
		public bool Handi { get; set; }
		public bool Inactive { get; set; }
		public SchedulesGroupProfilJSON Profil { get; set; }
		public List<Schedule_RRULE> SchedulesRRULE { get; set; }
        public List<SchedulesDetail> SchedulesDetail { get; set; }
        public List<FeaturesGroups> FeaturesGroups { get; set; }
        public List<FeaturesType> FeaturesType { get; set; }
        public List<Address> Address { get; set; }
	}
}
