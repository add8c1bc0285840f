/*
 * Gives Dictionary a struct enumerator and small LINQ-style helpers built on it. Each wraps the
 * dictionary's own struct enumerator. GCFreeEnumerator exposes GetEnumerator, Current and MoveNext
 * directly, so foreach binds to those members by pattern without boxing to an interface. Count,
 * All, Any, FirstOrDefault and ToStringFull all iterate through Each.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace H.Games.DropDunk.Code.Extensions
{
    public static class DictionaryExtensions
    {
        public static GCFreeEnumerator<TKey, TValue> Each<TKey, TValue>(this Dictionary<TKey, TValue> collection)
        {
            return new GCFreeEnumerator<TKey, TValue>(collection);
        }

        public struct GCFreeEnumerator<TKey, TValue>
        {
            Dictionary<TKey, TValue>.Enumerator enumerator;

            public GCFreeEnumerator(Dictionary<TKey, TValue> collection)
            {
                enumerator = collection.GetEnumerator();
            }

            public KeyValuePair<TKey, TValue> Current { get { return enumerator.Current; } }

            /// <summary>
            /// Returns a copy of this struct, so a foreach over an already-advanced
            /// GCFreeEnumerator continues from where the copy was taken.
            /// </summary>
            public GCFreeEnumerator<TKey, TValue> GetEnumerator() { return this; }

            public bool MoveNext()
            {
                return enumerator.MoveNext();
            }
        }

        public static int Count<TKey, TValue>(this Dictionary<TKey, TValue> collection, Predicate<KeyValuePair<TKey, TValue>> predicate)
        {
            // A null predicate counts nothing instead of throwing.
            if (predicate == null)
                return 0;

            int count = 0;

            foreach (KeyValuePair<TKey, TValue> keyValuePair in collection.Each())
            {
                if (predicate(keyValuePair))
                    count++;
            }

            return count;
        }

        public static bool All<TKey, TValue>(this Dictionary<TKey, TValue> collection, Predicate<KeyValuePair<TKey, TValue>> predicate)
        {
            // A null predicate yields false, while a real predicate on an empty dictionary yields
            // true because the loop never runs.
            if (predicate == null)
                return false;

            foreach (KeyValuePair<TKey, TValue> keyValuePair in collection.Each())
            {
                if (!predicate(keyValuePair))
                    return false;
            }

            return true;
        }

        public static bool Any<TKey, TValue>(this Dictionary<TKey, TValue> collection, Predicate<KeyValuePair<TKey, TValue>> predicate)
        {
            if (predicate == null)
                return false;

            foreach (KeyValuePair<TKey, TValue> keyValuePair in collection.Each())
            {
                if (predicate(keyValuePair))
                    return true;
            }

            return false;
        }

        public static KeyValuePair<TKey, TValue> FirstOrDefault<TKey, TValue>(this Dictionary<TKey, TValue> collection)
        {
            GCFreeEnumerator<TKey, TValue> enumerator = collection.Each();

            // An empty dictionary returns a pair with default key and value, which a caller cannot
            // tell apart from a stored pair holding those same defaults.
            return enumerator.MoveNext() ? enumerator.Current : new KeyValuePair<TKey, TValue>();
        }

        public static KeyValuePair<TKey, TValue> FirstOrDefault<TKey, TValue>(this Dictionary<TKey, TValue> collection, Predicate<KeyValuePair<TKey, TValue>> predicate)
        {
            foreach (KeyValuePair<TKey, TValue> keyValuePair in collection.Each())
            {
                if (predicate(keyValuePair))
                    return keyValuePair;
            }

            return new KeyValuePair<TKey, TValue>();
        }

        public static string ToStringFull<TKey, TValue>(this Dictionary<TKey, TValue> collection)
        {
            if(collection == null)
                return "null";

            // Empty dictionaries print as {} with no inner spaces.
            if (collection.Count <= 0)
                return "{}";

            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("{ ");
            foreach (KeyValuePair<TKey, TValue> keyValuePair in collection.Each())
            {
                stringBuilder.Append(keyValuePair.Key);
                stringBuilder.Append("=");
                stringBuilder.Append(keyValuePair.Value);
                stringBuilder.Append(", ");
            }

            // Drops the comma and space left after the last entry: keys a and b mapped to 1 and 2
            // build "{ a=1, b=2, " and end as "{ a=1, b=2 }".
            stringBuilder.Remove(stringBuilder.Length - 2, 2);
            stringBuilder.Append(" }");
            return stringBuilder.ToString();
        }
    }
}
