/*
 * Wraps a list that converts implicitly from List<T>. Its text is the JSON array with double
 * quotes turned into single quotes, so "a" and "b" give ['a','b'].
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Brivilor.Core.Helpers;

public class RefitHelper
{
    public class JsonStringList<T>
    {
        private IEnumerable<T> values;

        public static implicit operator JsonStringList<T>(List<T> values)
        {
            return new JsonStringList<T>() { values = values };
        }

        public override string? ToString()
        {
            if (values == null)
                return null;

            return JsonConvert.SerializeObject(values).Replace("\"", "'");
        }
    }
}
