/*
 * One day's opening hours as up to two ranges in minutes after midnight; zeros in the first range
 * mean closed.
 */
namespace Brivilor.Common.Models.Brivilor
{
	public class OpenHours
	{
		public Guid? Id { get; set; }
		public Guid IdEntite { get; set; }
		public int Day { get; set; }
		public int Open_Minutes_1 { get; set; }
		public int Close_Minutes_1 { get; set; }
		public int Open_Minutes_2 { get; set; }
		public int Close_Minutes_2 { get; set; }
	}
}
