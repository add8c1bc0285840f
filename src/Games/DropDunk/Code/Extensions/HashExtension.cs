/*
 * Wraps HashSet's struct enumerator in a struct with pattern-based GetEnumerator, so foreach over
 * Each() binds to it directly without boxing to an interface. Items come in the set's own
 * unspecified order.
 */
using System.Collections.Generic;

namespace H.Games.DropDunk.Code.Extensions
{
    public static class HashExtensions
    {
        public static GCFreeEnumerator<T> Each<T>(this HashSet<T> collection)
        {
            return new GCFreeEnumerator<T>(collection);
        }

        public struct GCFreeEnumerator<T>
        {
            HashSet<T>.Enumerator enumerator;

            public GCFreeEnumerator(HashSet<T> collection)
            {
                enumerator = collection.GetEnumerator();
            }

            public T Current { get { return enumerator.Current; } }

            public GCFreeEnumerator<T> GetEnumerator() { return this; }

            public bool MoveNext()
            {
                return enumerator.MoveNext();
            }
        }
    }
}
