/*
 * Wraps SortedDictionary's struct enumerator in a struct with pattern-based GetEnumerator. A
 * foreach over Each() then yields pairs in ascending key order, as the dictionary's comparer
 * defines it, without boxing to an interface.
 */
using System.Collections.Generic;
using UnityEngine;

namespace H.Games.DropDunk.Code.Extensions
{
    public static class SortedDictionaryExtensions
    {
        public static GCFreeEnumerator<TKey, TValue> Each<TKey, TValue>(this SortedDictionary<TKey, TValue> collection)
        {
            return new GCFreeEnumerator<TKey, TValue>(collection);
        }

        public struct GCFreeEnumerator<TKey, TValue>
        {
            private SortedDictionary<TKey, TValue>.Enumerator _enumerator;

            public GCFreeEnumerator(SortedDictionary<TKey, TValue> collection)
            {
                _enumerator = collection.GetEnumerator();
            }

            public KeyValuePair<TKey, TValue> Current { get { return _enumerator.Current; } }

            /// <summary>
            /// Returns a copy, which foreach then advances.
            /// </summary>
            public GCFreeEnumerator<TKey, TValue> GetEnumerator() { return this; }

            public bool MoveNext()
            {
                return _enumerator.MoveNext();
            }
        }
    }
}
