/*
 * Covers the recurrence helpers: expanding a rule into occurrences inside a date window with an
 * end date or a count, writing a French description of a rule, and telling weekly rules from
 * others.
 */
using Brivilor.RRule;
using Xunit;

namespace Brivilor.Tests;

public class RRuleTests
{
    /// <summary>
    /// 2 June 2025 is a Monday, and 18:30 is the time every occurrence keeps.
    /// </summary>
    private static readonly DateTime Monday = new(2025, 6, 2, 18, 30, 0);

    [Fact]
    public void ExpandRecurrence_keeps_occurrences_inside_the_window_and_stops_at_the_end_date()
    {
        // Window 4 to 12 June. The start Monday, 2 June, falls before the window. Wednesday 4,
        // Monday 9 and Wednesday 11 remain. The "RRULE:" prefix is accepted.
        var inWindow = Function.ExpandRecurrence(new DateTime(2025, 6, 4), new DateTime(2025, 6, 12), Monday, null, "RRULE:FREQ=WEEKLY;BYDAY=MO,WE")
            .Select(o => o.Start).ToList();
        Assert.Equal(new[] { new DateTime(2025, 6, 4, 18, 30, 0), new DateTime(2025, 6, 9, 18, 30, 0), new DateTime(2025, 6, 11, 18, 30, 0) }, inWindow);

        // The end date is 9 June at midnight, yet the 18:30 occurrence that day is kept, so the
        // end is taken as the whole day.
        var ended = Function.ExpandRecurrence(Monday, Monday.AddDays(30), Monday, new DateTime(2025, 6, 9), "FREQ=DAILY");
        Assert.Equal(new DateTime(2025, 6, 9, 18, 30, 0), ended.Last().Start);

        // new DateTime() is taken as no end date. COUNT=3 then limits a 13-day window to three
        // occurrences.
        var noEnd = Function.ExpandRecurrence(Monday, Monday.AddDays(13), Monday, new DateTime(), "FREQ=DAILY;COUNT=3");
        Assert.Equal(3, noEnd.Count());
    }

    [Fact]
    public void GetDescriptionRecurrence_writes_french()
    {
        Assert.Equal("toutes les semaines le lundi et le mercredi jusqu'au 30/06/2025",
            Function.GetDescriptionRecurrence(Monday, new DateTime(2025, 6, 30), "FREQ=WEEKLY;BYDAY=MO,WE"));
        // A null end date with COUNT=10 is written as "10 fois".
        Assert.Equal("tous les 2 mois le 1er samedi 10 fois",
            Function.GetDescriptionRecurrence(Monday, null, "RRULE:FREQ=MONTHLY;INTERVAL=2;BYDAY=1SA;COUNT=10"));
    }

    [Fact]
    public void IsWeekLy_tells_weekly_from_daily_rules()
    {
        Assert.True(Function.IsWeekLy(Monday, new DateTime(2025, 6, 30), "FREQ=WEEKLY;INTERVAL=2;BYDAY=TU"));
        Assert.False(Function.IsWeekLy(Monday, null, "FREQ=DAILY"));
        // An empty rule is not weekly.
        Assert.False(Function.IsWeekLy(Monday, null, ""));
    }
}
