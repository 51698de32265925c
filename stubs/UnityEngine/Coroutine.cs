// Stand-in for Unity's engine (coroutines and what they yield), not the engine rebuilt.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    /// <summary>Resumes the coroutine once that many seconds of scaled time have passed.</summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public sealed class Coroutine : YieldInstruction
    {
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        object waitingFor;
        float resumeAt;
        int lastFrame;
        internal bool done;

        internal Coroutine(IEnumerator routine) => stack.Push(routine);

        internal bool Ready => !done && waitingFor switch
        {
            null => Time.frameCount > lastFrame,
            WaitForSeconds _ => Time.time >= resumeAt,
            Coroutine c => c.done,
            AsyncOperation op => op.isDone,
            _ => Time.frameCount > lastFrame
        };

        internal void Advance()
        {
            lastFrame = Time.frameCount;
            while (stack.Count > 0)
            {
                bool more;
                try { more = stack.Peek().MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    break;
                }
                if (!more)
                {
                    stack.Pop();
                    continue;
                }
                waitingFor = stack.Peek().Current;
                if (waitingFor is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                if (waitingFor is WaitForSeconds w) resumeAt = Time.time + w.seconds;
                return;
            }
            done = true;
        }
    }

    /// <summary>An operation that finishes inside the frame loop; a coroutine may yield it.</summary>
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; private set; }

        public event Action<AsyncOperation> completed;

        internal void Finish()
        {
            isDone = true;
            completed?.Invoke(this);
        }
    }
}
