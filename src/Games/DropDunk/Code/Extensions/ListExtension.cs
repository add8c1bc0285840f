/*
 * Adds to List a struct enumerator and LINQ-style helpers. Count, All and Any walk the list by
 * index rather than through an enumerator. FirstOrDefault with a predicate uses the list's own
 * struct enumerator. AddUnique and ToStringFull cover de-duplicated insertion and debug printing.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections.Generic;

namespace H.Games.DropDunk.Code.Extensions
{
    public static class ListExtensions
    {
        public static GCFreeEnumerator<T> Each<T>(this List<T> collection)
        {
            return new GCFreeEnumerator<T>(collection);
        }

        public static int Count<T>(this List<T> collection, Predicate<T> predicate)
        {
            if(predicate == null)
                return 0;

            int count = 0;

            for (int i = 0; i < collection.Count; i++)
            {
                if (predicate(collection[i]))
                    count++;
            }

            return count;
        }

        public static bool All<T>(this List<T> collection, Predicate<T> predicate)
        {
            // A null predicate gives false, while an empty list with a real predicate gives true.
            if (predicate == null)
                return false;

            for (int i = 0; i < collection.Count; i++)
            {
                if (!predicate(collection[i]))
                    return false;
            }

            return true;
        }

        public static bool Any<T>(this List<T> collection, Predicate<T> predicate)
        {
            if (predicate == null)
                return false;

            for (int i = 0; i < collection.Count; i++)
            {
                if (predicate(collection[i]))
                    return true;
            }

            return false;
        }

        public static T FirstOrDefault<T>(this List<T> collection)
        {
            // An empty list and a first element equal to default(T) both return default(T).
            return collection.Count > 0 ? collection[0] : default(T);
        }

        public static T FirstOrDefault<T>(this List<T> collection, Predicate<T> predicate)
        {
            foreach (T t in collection)
            {
                if (predicate(t))
                    return t;
            }

            return default(T);
        }

        public static List<T> AddUnique<T>(this List<T> collection, T value)
        {
            // Contains is a linear scan using default equality, so each call costs O(n), and a
            // value equal to an existing one is skipped.
            if(!collection.Contains(value))
                collection.Add(value);

            // Returns the same list so calls can be chained.
            return collection;
        }

        public static string ToStringFull<T>(this List<T> collection)
        {
            if(collection == null)
                return "null";

            if (collection.Count <= 0)
                return "[]";

            StringBuilder stringBuilder = new StringBuilder();

            stringBuilder.Append("[ ");
            // Stops one short so the last item is appended without a trailing separator: 1, 2, 3
            // gives "[ 1, 2, 3 ]".
            for (int i = 0; i < collection.Count - 1; i++)
            {
                stringBuilder.Append(collection[i]);
                stringBuilder.Append(", ");
            }

            stringBuilder.Append(collection[collection.Count - 1]);
            stringBuilder.Append(" ]");

            return stringBuilder.ToString();
        }

        public struct GCFreeEnumerator<T>
        {
            List<T>.Enumerator enumerator;

            public GCFreeEnumerator(List<T> collection)
            {
                enumerator = collection.GetEnumerator();
            }

            public T Current { get { return enumerator.Current; } }

            /// <summary>
            /// Returns a copy of the struct, which foreach then advances.
            /// </summary>
            public GCFreeEnumerator<T> GetEnumerator() { return this; }

            public bool MoveNext()
            {
                return enumerator.MoveNext();
            }
        }
    }
}
