/*
 * Models a notification with entity and follower ids and a French relative publish-date text, a
 * device registration, and a notification paired with its entity.
 */
using Brivilor.Common.Models.Brivilor.Enum;

namespace Brivilor.Common.Models.Brivilor;

public class Notification
{
	public Guid Id { get; set; }
	public Guid Entity { get; set; }
	public Guid Follower { get; set; }
	public DateTime CreationDate { get; set; }
	public DateTime? PublishDate { get; set; }

	/// <summary>
	/// Gives "Aujourd'hui" or "Hier" when PublishDate is the local current or previous day, else
	/// dd/MM/yyyy; null when unset or when the culture-dependent ToString/TryParse round trip
	/// fails.
	/// </summary>
	public string TexteDate
	{
		get
		{
			string texteDate = null;

			if (PublishDate.HasValue)
			{
				var d = PublishDate.ToString();
				DateTime date;
				if (DateTime.TryParse(d, out date))
				{
					if (DateTime.Now.Date == date.Date)
					{
						texteDate = "Aujourd'hui";
					}
					else if (DateTime.Now.AddDays(-1).Date == date.Date)
					{
						texteDate = "Hier";
					}
					else
					{
						texteDate = $"{date:dd/MM/yyyy}";
					}
				}
			}

			return texteDate;
		}
	}

	public NotificationType Type { get; set; }
	public NotificationPublicType Public { get; set; }
	public string Content { get; set; }
	public DateTime? ReadDate { get; set; }
}

public class DeviceRegistration
{
	/// <summary>
	/// Always the fixed "apns" string; only Handle and Tags vary per registration.
	/// </summary>
	public string Platform => "apns";

	public string Handle { get; set; }

	public string[] Tags { get; set; }
}

public class EntiteNotification
{
	public Notification Notification { get; set; }
	public Entite Entite { get; set; }
}
