/*
 * One slot given as open and close day numbers and minutes, optionally tied to a schedule group.
 */
namespace Brivilor.Common.Models.Brivilor
{
	public class Schedule
	{
		public Guid? Id { get; set; }
		public Guid? IdSheduleGroup { get; set; }
		public int Open_Day { get; set; }
		public int Open_Minutes { get; set; }
		public int Close_Day { get; set; }
		public int Close_Minutes { get; set; }
	}
}
