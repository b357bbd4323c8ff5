/*
 * Models outgoing email payloads: a shared sender name, address and message, extended either with
 * partner details or with a subject type.
 */
using Brivilor.Common.Models.Brivilor.Enum;

namespace Brivilor.Common.Models.Brivilor
{
	public class EmailGlobal
	{
		public string Email { get; set; }
		public string Name { get; set; }

		public string Message { get; set; }
	}

	public class EmailContact : EmailGlobal
	{
		public string NamePartner { get; set; }
		public string EmailPartner { get; set; }
	}

	public class EmailBrivilor : EmailGlobal
	{
		public EmailSubjectTypeEnums Subject { get; set; }
	}
}
