/*
 * Collection helpers that flatten a tree into a list and add or remove many items on any
 * ICollection.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Brivilor.Core.Extensions {
    public static class CollectionExtension {
        /// <summary>
        /// Builds the list eagerly in pre-order, with each item placed before its descendants; a
        /// cycle through childSelector recurses without end.
        /// </summary>
        public static IEnumerable<T> Flatten<T>(this IEnumerable<T> list, Func<T, IEnumerable<T>> childSelector) {
            var result = new List<T>();
            foreach (var item in list) {
                result.Add(item);
                var childs = childSelector(item);
                if (childs != null) {
                    result.AddRange(childs.Flatten(childSelector));
                }
            }
            return result;
        }

        public static void AddRange<T>(this ICollection<T> list, IEnumerable<T> collection) {
            if (collection != null) {
                // List<T> uses its own AddRange; other collections take items one by one from an
                // array snapshot, so adding a collection to itself does not change it while it is
                // enumerated.
                if (list is List<T> source) {
                    source.AddRange(collection);
                } else {
                    foreach (var item in collection.ToArray()) {
                        list.Add(item);
                    }
                }
            }
        }
        public static void RemoveRange<T>(this ICollection<T> list, IEnumerable<T> collection) {
            if (collection != null) {
                foreach (var item in collection.ToArray()) {
                    list.Remove(item);
                }
            }
        }

    }
}
