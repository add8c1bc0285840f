/*
 * Wraps Queue's struct enumerator in a struct whose GetEnumerator returns itself. This lets
 * foreach over Each() run from the front of the queue to the back without boxing. Like the queue's
 * own enumerator, it removes nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace H.Games.DropDunk.Code.Extensions
{
    public static class QueueExtensions
    {
        public static GCFreeEnumerator<T> Each<T>(this Queue<T> collection)
        {
            return new GCFreeEnumerator<T>(collection);
        }

        public struct GCFreeEnumerator<T>
        {
            private Queue<T>.Enumerator _enumerator;

            public GCFreeEnumerator(Queue<T> collection)
            {
                _enumerator = collection.GetEnumerator();
            }

            public T Current { get { return _enumerator.Current; } }

            public GCFreeEnumerator<T> GetEnumerator() { return this; }

            public bool MoveNext()
            {
                return _enumerator.MoveNext();
            }
        }
    }
}
