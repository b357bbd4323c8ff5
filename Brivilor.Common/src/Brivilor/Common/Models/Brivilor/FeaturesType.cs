/*
 * Groups a list of features under one type with its own display text and value.
 */
using System;
using System.Collections.Generic;

namespace Brivilor.Common.Models.Brivilor
{
    public class FeaturesType
    {
        public Guid Id { get; set; }
        public string DisplayText { get; set; }
        public string Value { get; set; }
        public List<Feature> Features { get; set; }
    }
}
