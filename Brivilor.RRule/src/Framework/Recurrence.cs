/*
 * Keeps one parsed Ical.Net pattern. InstancesBetween expands a copy of it on a throwaway event
 * that starts at StartDateTime and keeps the instances inside a window. ToDescription builds a
 * French phrase from the frequency, interval, days and end. All dates are made floating (no time
 * zone), so a DateTime's kind never shifts its clock value.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Brivilor.RRule.Framework.Enum;
using Ical.Net;
using Ical.Net.CalendarComponents;
using Ical.Net.DataTypes;

namespace Brivilor.RRule.Framework;

/// <summary>
/// An RFC 5545 recurrence rule (RRULE), with or without the "RRULE:" prefix, expanded by Ical.Net.
/// An empty or malformed rule is no recurrence: it has no frequency and no instances.
/// </summary>
public class Recurrence
{
    private static readonly CultureInfo French = CultureInfo.GetCultureInfo("fr-FR");

    private readonly RecurrencePattern _pattern;

    public Recurrence(string rrule)
    {
        var text = rrule?.Trim() ?? string.Empty;
        if (text.StartsWith("RRULE:", StringComparison.OrdinalIgnoreCase))
            text = text.Substring("RRULE:".Length);

        try
        {
            // Whitespace-only input is empty after Trim and ends here as null, the same as a parse
            // failure.
            _pattern = text.Length == 0 ? null : new RecurrencePattern(text);
        }
        catch (Exception)
        {
            _pattern = null;
        }
    }

    /// <summary>
    /// The DTSTART every instance counts from; left unset it is DateTime.MinValue.
    /// </summary>
    public DateTime StartDateTime { get; set; }

    /// <summary>
    /// Replaces the rule's own end (UNTIL or COUNT). A date without a time of day includes that
    /// whole day.
    /// </summary>
    public DateTime? RecurUntil { get; set; }

    /// <summary>
    /// Relies on both enums having the same member names; Enum.Parse throws on a name
    /// RecurFrequency lacks.
    /// </summary>
    public RecurFrequency Frequency => _pattern == null
        ? RecurFrequency.None
        : System.Enum.Parse<RecurFrequency>(_pattern.Frequency.ToString());

    public IEnumerable<DateTime> InstancesBetween(DateTime start, DateTime end)
    {
        if (_pattern == null)
            return [];

        // Copied through its text, so clearing Count and setting Until below leaves _pattern,
        // which ToDescription reads, unchanged.
        var pattern = new RecurrencePattern(_pattern.ToString());
        if (RecurUntil != null)
        {
            // A value at exactly midnight is taken as a whole day. For example, some day at 00:00
            // becomes 23:59:59 of that day, so an instance at 18:00 that day is kept.
            var until = RecurUntil.Value.TimeOfDay == TimeSpan.Zero ? RecurUntil.Value.Date.AddDays(1).AddSeconds(-1) : RecurUntil.Value;
            // RFC 5545 allows only one of COUNT and UNTIL in a rule.
            pattern.Count = null;
            pattern.Until = Floating(until);
        }

        var calendarEvent = new CalendarEvent { DtStart = Floating(StartDateTime) };
        calendarEvent.RecurrenceRules.Add(pattern);

        // TakeWhile stops at the first instance after end, so the expansion is not run on for
        // ever. This relies on instances coming in time order. Where then drops any before start,
        // and both bounds are inclusive.
        return calendarEvent.GetOccurrences(Floating(start))
            .Select(o => o.Period.StartTime.Value)
            .TakeWhile(d => d <= end)
            .Where(d => d >= start)
            .ToList();
    }

    /// <summary>
    /// French, lower case, to follow "À partir du ... - N minutes, ": "toutes les semaines le
    /// lundi et le mercredi jusqu'au 30/06/2025".
    /// </summary>
    public string ToDescription()
    {
        if (_pattern == null)
            return string.Empty;

        // Example: a weekly rule with interval 2 gives "toutes les 2 semaines".
        var parts = new List<string> { Every(_pattern.Frequency, _pattern.Interval) };

        // BYDAY names come first, then BYMONTHDAY days, with 1 written as "1er".
        var days = _pattern.ByDay.Select(DayName)
            .Concat(_pattern.ByMonthDay.Select(d => "le " + (d == 1 ? "1er" : d.ToString(French))))
            .ToList();
        if (days.Count > 0)
            parts.Add(days.Count == 1 ? days[0] : string.Join(", ", days.Take(days.Count - 1)) + " et " + days.Last());

        // RecurUntil wins over the rule's UNTIL. COUNT shows only when neither is set, matching
        // InstancesBetween, which drops COUNT whenever RecurUntil is set.
        var until = RecurUntil ?? _pattern.Until?.Value;
        if (until != null)
            parts.Add("jusqu'au " + until.Value.ToString("dd/MM/yyyy", French));
        else if (_pattern.Count != null)
            parts.Add(_pattern.Count + " fois");

        return string.Join(" ", parts);
    }

    /// <summary>
    /// The Unspecified kind makes the CalDateTime floating, so a Utc or Local value keeps its clock
    /// time.
    /// </summary>
    private static CalDateTime Floating(DateTime value) =>
        new CalDateTime(DateTime.SpecifyKind(value, DateTimeKind.Unspecified), true);

    private static string Every(FrequencyType frequency, int interval)
    {
        // Feminine units take "toutes les", the others "tous les". Interval 1 drops the number,
        // and Yearly or any other frequency falls to "ans".
        var (feminine, units) = frequency switch
        {
            FrequencyType.Secondly => (true, "secondes"),
            FrequencyType.Minutely => (true, "minutes"),
            FrequencyType.Hourly => (true, "heures"),
            FrequencyType.Daily => (false, "jours"),
            FrequencyType.Weekly => (true, "semaines"),
            FrequencyType.Monthly => (false, "mois"),
            _ => (false, "ans")
        };
        return (feminine ? "toutes les " : "tous les ") + (interval > 1 ? interval + " " : "") + units;
    }

    private static string DayName(WeekDay day)
    {
        var name = French.DateTimeFormat.GetDayName(day.DayOfWeek);
        // An offset comes from BYDAY: 1MO gives "le 1er lundi", 2MO gives "le 2e lundi", -1MO
        // gives "le dernier lundi", and no offset gives "le lundi".
        return day.Offset switch
        {
            null or 0 => "le " + name,
            1 => "le 1er " + name,
            -1 => "le dernier " + name,
            var n => "le " + n + "e " + name
        };
    }
}
