/*
 * A labelled schedule entry attached to one adherent activity.
 */
namespace Brivilor.Common.Models.Brivilor
{
	public class ScheduleAdherent
	{
		public Guid Id { get; set; }
		public string Libeller { get; set; }
		public ActiviteAdherent Activite { get; set; }
	}
}
