/*
 * Describes a schedule entry by start, optional end, duration and all-day flag, with a recurrence
 * flag and pattern string.
 */
namespace Brivilor.Common.Models.Brivilor
{
	public class Schedule_RRULE
	{
		public Guid? Id { get; set; }
		public Guid? IdSheduleGroup { get; set; }
		public DateTime StartDate { get; set; }
		public DateTime? EndDate { get; set; }
		public bool IsAllDay { get; set; }
		public int Duration { get; set; }
		public bool IsRecurring { get; set; }
		public string RecurrencePattern { get; set; }
	}
}
