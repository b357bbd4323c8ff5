/*
 * Bundles a news-and-events group with its counts and lists, and derives from the counts whether
 * the group is visible.
 */
using System;
using System.Collections.Generic;

namespace Brivilor.Common.Models.Brivilor
{
    public class GroupNewsEvents
    {
        public Guid Id { get; set; }
        public DateTime CreationDate { get; set; }
        public int NbNews { get; set; }
        public int NbEvents { get; set; }
        public List<News> lstNews { get; set; }
        public List<Event> LstEvents { get; set; }
        /// <summary>
        /// True only when Id is not Guid.Empty and NbNews or NbEvents is positive; the list
        /// contents are not consulted, so a group with counts of zero is hidden even if its lists
        /// hold items.
        /// </summary>
        public bool IsVisible {
            get {
                if (this.Id != Guid.Empty)
                {
                    if (this.NbNews > 0 || this.NbEvents > 0)
                    {
                        return true;
                    }
                }
                    return false;
            }
        }
    }
}
