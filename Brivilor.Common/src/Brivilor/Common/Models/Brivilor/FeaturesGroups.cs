/*
 * Joins a schedule group to a feature by identifiers, optionally carrying both loaded objects and
 * a list of feature types.
 */
using System;
using System.Collections.Generic;

namespace Brivilor.Common.Models.Brivilor
{
    public class FeaturesGroups
    {
        public Guid IdScheduleGroup { get; set; }
        public Guid IdFeature { get; set; }
        public SchedulesGroup SchedulesGroup { get; set; }
        public Feature Feature { get; set; }
        public List<FeaturesType> FeaturesType { get; set; }
    }
}
