/*
 * Holds one occurrence's start and an optional end; ExpandRecurrence uses the start-only
 * constructor, which leaves End null.
 */
using System;

namespace Brivilor.RRule.Models;

public class OccurrenceInfo
{
    public OccurrenceInfo(DateTime start)
    {
        Start = start;
        End = null;
    }
    public OccurrenceInfo(DateTime start, DateTime end)
    {
        Start = start;
        End = end;
    }

    public DateTime Start { get; set; }
    public DateTime? End { get; set; }
}
