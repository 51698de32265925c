// Stand-in for Unity's engine (coroutines and what they yield), not the engine rebuilt.
using System;
using System.Collections;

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
        readonly IEnumerator routine;
        float resumeAt;
        int lastFrame;
        internal bool done;

        internal Coroutine(IEnumerator routine) => this.routine = routine;

        /// <summary>After yield null the next frame; after WaitForSeconds once that much scaled time has passed.</summary>
        internal bool Ready => !done && Time.frameCount > lastFrame && Time.time >= resumeAt;

        internal void Advance()
        {
            lastFrame = Time.frameCount;
            try { done = !routine.MoveNext(); }
            catch (Exception e)
            {
                Debug.LogException(e);
                done = true;
            }
            if (!done && routine.Current is WaitForSeconds w) resumeAt = Time.time + w.seconds;
        }
    }

    /// <summary>An operation that finishes inside the frame loop.</summary>
    public class AsyncOperation : YieldInstruction
    {
        public event Action<AsyncOperation> completed;

        internal void Finish() => completed?.Invoke(this);
    }
}
