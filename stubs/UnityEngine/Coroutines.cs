// Stand-in for the Unity engine: coroutines and the yield instructions they wait on.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    /// <summary>
    /// Unlike Unity's class, this one is not an IEnumerator, so it can't be stepped with MoveNext;
    /// the coroutine runner reads keepWaiting directly.
    /// </summary>
    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public sealed class WaitForSecondsRealtime : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSecondsRealtime(float time) => seconds = time;
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal bool done;
        private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        private Func<bool> ready;
        private bool endOfFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        /// <summary>True when the coroutine waits for the end of the frame and the frame has reached it.</summary>
        internal bool IsReady(bool atEndOfFrame) => !done && endOfFrame == atEndOfFrame && ready();

        /// <summary>Runs the coroutine to its next yield.</summary>
        internal void Step()
        {
            while (!done)
            {
                var top = stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    done = true;
                    return;
                }

                if (!moved)
                {
                    stack.Pop();
                    done = stack.Count == 0;
                    continue;
                }

                var current = top.Current;
                if (current is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }

                Wait(current);
                return;
            }
        }

        private void Wait(object instruction)
        {
            endOfFrame = false;
            var frame = Time.frameCount;
            switch (instruction)
            {
                case WaitForSeconds w:
                    var until = Time.time + w.seconds;
                    ready = () => Time.frameCount > frame && Time.time >= until;
                    break;
                case WaitForSecondsRealtime w:
                    var untilReal = Time.realtimeSinceStartup + w.seconds;
                    ready = () => Time.frameCount > frame && Time.realtimeSinceStartup >= untilReal;
                    break;
                case WaitForEndOfFrame _:
                    endOfFrame = true;
                    ready = () => true;
                    break;
                case Coroutine other:
                    ready = () => other.done;
                    break;
                case AsyncOperation operation:
                    ready = () => operation.isDone;
                    break;
                case CustomYieldInstruction custom:
                    ready = () => !custom.keepWaiting;
                    break;
                default:
                    ready = () => Time.frameCount > frame;
                    break;
            }
        }
    }
}
