/*
 * Carries the name and address used as an email sender.
 */
namespace Brivilor.Common.Models.Brivilor
{
	public class InfoEmailSender
	{
		public string Email { get; set; }
		public string Name { get; set; }
	}
}
