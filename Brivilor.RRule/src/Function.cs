/*
 * Every public method here builds a Recurrence from the rule text and sets its start to the event
 * start. When an end date is given, that end also becomes the Recurrence's RecurUntil.
 * ExpandRecurrence then lists the instances that fall inside the window. GetDescriptionRecurrence
 * returns the rule's text description, and IsWeekLy tests its frequency. The setup is repeated in
 * each method, so a change to it must be made in all three.
 */
using Brivilor.RRule.Framework;
using Brivilor.RRule.Models;
using System;
using System.Collections.Generic;

namespace Brivilor.RRule;

public static class Function
{
    public static IEnumerable<OccurrenceInfo> ExpandRecurrence(DateTime startDate
    , DateTime endDate
    , DateTime eventStartDate
    , DateTime? eventEndDate
    , string recurrenceRule)
    {
        List<OccurrenceInfo> ocurrences = [];

        Recurrence recurrence = new(recurrenceRule);
        recurrence.StartDateTime = eventStartDate;

        // An end equal to default(DateTime), the first moment of year 1, counts as no end, so
        // RecurUntil stays unset and the rule alone bounds it.
        if (eventEndDate != null && eventEndDate.HasValue && eventEndDate != new DateTime())
        {
            recurrence.RecurUntil = DateTime.Parse(eventEndDate.ToString()!);
        }

        //evaluando los eventos recurrentes
        foreach (var element in recurrence.InstancesBetween(startDate, endDate))
        {
            // Only the start is set, so each result's End stays null through the one-argument
            // constructor.
            OccurrenceInfo ocurrencia = new(start: element);
            ocurrences.Add(ocurrencia);
        }

        return ocurrences;
    }

    public static string GetDescriptionRecurrence(DateTime eventStartDate, DateTime? eventEndDate, string recurrenceRule)
    {
        Recurrence recurrence = new(recurrenceRule);
        recurrence.StartDateTime = eventStartDate;

        if (eventEndDate != null && eventEndDate.HasValue && eventEndDate != new DateTime())
        {
            recurrence.RecurUntil = DateTime.Parse(eventEndDate.ToString()!);
        }

        var eventDescritionRecurrence = recurrence.ToDescription();

        return eventDescritionRecurrence;
    }
    public static bool IsWeekLy(DateTime eventStartDate, DateTime? eventEndDate, string recurrenceRule)
    {
        Recurrence recurrence = new(recurrenceRule);
        recurrence.StartDateTime = eventStartDate;

        if (eventEndDate != null && eventEndDate.HasValue && eventEndDate != new DateTime())
        {
            recurrence.RecurUntil = DateTime.Parse(eventEndDate.ToString()!);
        }

        // This is true only for the Weekly frequency; any other frequency gives false.
        return recurrence.Frequency == Framework.Enum.RecurFrequency.Weekly;
    }
}
