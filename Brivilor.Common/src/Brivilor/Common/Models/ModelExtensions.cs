/*
 * Static helpers that turn models into French display text and answer small yes/no questions about
 * categories and users. Opening hours, schedule durations, addresses and notification types each
 * get a formatter, and Schedule_RRULE gets an emptiness test. Each helper reads only its argument
 * and, for opening hours, the current UTC date as a midnight base.
 */
using System.Text;
using Brivilor.Common.Models.Brivilor;
using Brivilor.Common.Models.Brivilor.Enum;
using Brivilor.Core.Models.Authentication;

namespace Brivilor.Common.Models
{
	public static class ModelExtensions
	{
		/// <summary>
		/// Value CanChangePassword looks for in a user's Amr list, compared case-insensitively.
		/// </summary>
		public const string ACCOUNT_AMR = "pwd";

		/// <summary>
		/// object.ToString() is an instance method and wins, so openHour.ToString() with no
		/// arguments never reaches this; pass an argument or call it statically. Minutes are added
		/// to midnight, so 570 and 720 give "09h30 12h".
		/// </summary>
		public static string ToString(this OpenHours openHour, string separator = " ", string lineSeparator = null)
		{
			// Zero open and close in the first range prints "Fermé" and the second range is not
			// read.
			if (openHour.Open_Minutes_1 == 0 && openHour.Close_Minutes_1 == 0)
			{
				return "Fermé";
			}

			// Only hour and minute are printed; the date is just a midnight base, so 1440 or more
			// wraps to the next day's hour.
			var openDate = DateTime.UtcNow.Date.AddMinutes(openHour.Open_Minutes_1);
			var closeDate = DateTime.UtcNow.Date.AddMinutes(openHour.Close_Minutes_1);

			var builder = new StringBuilder($"{openDate:HH}h");

			// Whole hours print without minutes, as "12h" rather than "12h00".
			if (openDate.Minute != 0)
			{
				builder.Append($"{openDate:mm}");
			}

			builder.Append(separator);
			builder.Append($"{closeDate:HH}h");

			if (closeDate.Minute != 0)
			{
				builder.Append($"{closeDate:mm}");
			}

			// The second range is written only when its opening minute is non-zero, on a new line
			// unless lineSeparator is given.
			if (openHour.Open_Minutes_2 != 0)
			{
				var openDate2 = DateTime.UtcNow.Date.AddMinutes(openHour.Open_Minutes_2);
				var closeDate2 = DateTime.UtcNow.Date.AddMinutes(openHour.Close_Minutes_2);
				builder.Append(lineSeparator ?? Environment.NewLine);
				builder.Append($"{openDate2:HH}h");

				if (openDate2.Minute != 0)
				{
					builder.Append($"{openDate2:mm}");
				}

				builder.Append(separator);
				builder.Append($"{closeDate2:HH}h");

				if (closeDate2.Minute != 0)
				{
					builder.Append($"{closeDate2:mm}");
				}
			}

			return builder.ToString();
		}

		/// <summary>
		/// Also reachable only with an argument or a static call; null and empty schedules give an
		/// empty string.
		/// </summary>
		public static string ToString(this Schedule_RRULE schedule, string separator = " ")
		{
			if (schedule is null || schedule.IsEmpty())
			{
				return string.Empty;
			}
			var sb = new StringBuilder();

			return sb.ToString();
		}

		/// <summary>
		/// Under two hours prints minutes only, so 90 gives "90 minutes"; from two hours, hours
		/// come first and minutes follow only when non-zero, so 150 gives "2 heures 30 minutes" and
		/// 120 "2 heures". Zero gives an empty string.
		/// </summary>
		public static string FormatDuration(this SchedulesDetail schedule)
		{
			if (schedule.Duration==0)
			{
				return string.Empty;
			}
			var duration = string.Empty;
			var ts = TimeSpan.FromMinutes(schedule.Duration);
			var showMinuteOnly = true;
			if (ts.TotalHours >= 2)
			{
				var s = ts.Hours > 1 ? "s" : string.Empty;
				duration += $"{ts.Hours} heure{s}";
				showMinuteOnly = false;
			}

			if (showMinuteOnly || ts.Minutes != 0)
			{
				if (!string.IsNullOrEmpty(duration))
				{
					duration += " ";
				}

				var minuteValue = showMinuteOnly ? Math.Ceiling(ts.TotalMinutes) : ts.Minutes;
				// The plural s appears only above 1, so 1 gives "1 minute".
				var s = minuteValue > 1 ? "s" : string.Empty;
				duration += $"{minuteValue} minute{s}";
			}
			return duration;
		}
		/// <summary>
		/// True only for null; any instance counts as non-empty whatever its fields hold.
		/// </summary>
		public static bool IsEmpty(this Schedule_RRULE schedule)
		{
			if (schedule is not null)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Null address and blank parts are dropped, so parts A, blank and C give "A, C", and a
		/// null address gives an empty string.
		/// </summary>
		public static string FormatAddress(this Address address, string separator = ", ")
		{
			var list = new[]
			{
				address?.Address_1,
				address?.Zip_Code,
				address?.City
			};

			return String.Join(separator, list.Where(p => !string.IsNullOrWhiteSpace(p)).ToArray());
		}

		/// <summary>
		/// Lifted comparison: a null category yields null &lt;= 50, which is false; 50 or fewer
		/// activities yields true.
		/// </summary>
		public static bool AllowAllCountrySearch(this Categorie categorie) 
		{
			return categorie?.NbAct <= 50;
		}

		/// <summary>
		/// French label per notification type; NewFollower, None and any other value give an empty
		/// string.
		/// </summary>
		public static string GetLibelle(this NotificationType notificationType)
		{
			switch (notificationType)
			{
				case NotificationType.NewActivityByPartner:
					return "Nouvelle activité";
				case NotificationType.NewClassByPartner:
					return "Nouveau cours";
				case NotificationType.NewArticleByPartner:
					return "Nouvelle news";
				case NotificationType.NewEventByPartner:
					return "Nouvel événement";
				case NotificationType.NewFollower:
				case NotificationType.None:
				default:
					return string.Empty;
			}
		}

		/// <summary>
		/// Icon class names for the same four types; other values give an empty string.
		/// </summary>
		public static string GetIcon(this NotificationType notificationType)
		{
			switch (notificationType)
			{
				case NotificationType.NewActivityByPartner:
					return "mdi-run";
				case NotificationType.NewClassByPartner:
					return "mdi-school";
				case NotificationType.NewArticleByPartner:
					return "mdi-newspaper";
				case NotificationType.NewEventByPartner:
					return "mdi-calendar";
				case NotificationType.NewFollower:
				case NotificationType.None:
				default:
					return string.Empty;
			}
		}

		/// <summary>
		/// The == true turns a null user or Amr into false; otherwise true only when Amr holds
		/// "pwd" in any case.
		/// </summary>
		public static bool CanChangePassword(this IUser user)
			=> user?.Amr?.Contains(ACCOUNT_AMR, StringComparer.InvariantCultureIgnoreCase) == true;

		/// <summary>
		/// Same null handling, checking Roles for "assoc" case-insensitively.
		/// </summary>
		public static bool IsProAccount(this IUser user)
			=> user?.Roles?.Contains("assoc", StringComparer.InvariantCultureIgnoreCase) == true;
	}
}
