/*
 * Holds one feature with its display text, raw value and value type, tied to a feature type
 * through IdFeatureType.
 */
using System;

namespace Brivilor.Common.Models.Brivilor
{
    public class Feature
    {
        public Guid Id { get; set; }
        public Guid IdFeatureType { get; set; }
        public string DisplayText { get; set; }
        public string Value { get; set; }
        public string TypeValue { get; set; }
        public FeaturesType FeaturesType { get; set; }
    }
}
