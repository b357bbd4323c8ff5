/*
 * Names match Ical.Net FrequencyType, which Recurrence parses by name; None means no rule.
 */
namespace Brivilor.RRule.Framework.Enum;

public enum RecurFrequency
{
    None,
    Secondly,
    Minutely,
    Hourly,
    Daily,
    Weekly,
    Monthly,
    Yearly
}
