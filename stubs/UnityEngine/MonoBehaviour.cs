// Stand-in for Unity's engine (UnityEngine.MonoBehaviour), not the engine rebuilt: scripts with lifecycle messages and coroutines.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awakened, m_Started, m_EnableSent;
        internal readonly List<Coroutine> m_Coroutines = new List<Coroutine>();

        /// <summary>Runs the routine synchronously up to its first yield; the frame loop resumes it (scaled time). It dies when the object is deactivated or destroyed.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!isActiveAndEnabled)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(routine);
            m_Coroutines.Add(c);
            c.Advance();
            return c;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine is null) return;
            routine.done = true;
            m_Coroutines.Remove(routine);
        }

        public void StopAllCoroutines()
        {
            foreach (var c in m_Coroutines) c.done = true;
            m_Coroutines.Clear();
        }
    }
}
