// Stand-in for Unity's engine: the frame loop the host drives (the engine's own player loop is not rebuilt).
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;

namespace UnityEngine
{
    /// <summary>
    /// One <see cref="Step"/> is one frame: time advances, finished web requests complete, Start runs before a behaviour's
    /// first Update, then Update, coroutines, <see cref="OnFrame"/> (tween engines), LateUpdate, and the frame's Destroy calls.
    /// </summary>
    public static class PlayerLoop
    {
        /// <summary>Raised every frame after Update and coroutines, before LateUpdate.</summary>
        internal static event Action OnFrame;

        /// <summary>Set by Application.Quit; Run and RunUntil stop stepping.</summary>
        internal static bool QuitRequested;

        public static void Step(float deltaTime)
        {
            Time.Advance(deltaTime);
            Input.BeginFrame();
            Networking.UnityWebRequest.CompleteFinished();
            var list = Lifecycle.behaviours.ToArray();
            foreach (var mb in list)
                if (!mb.m_Started && mb.isActiveAndEnabled && mb.m_Awakened)
                {
                    mb.m_Started = true;
                    Lifecycle.Call(mb, "Start");
                }
            foreach (var mb in list)
                if (mb.m_Started && mb.isActiveAndEnabled) Lifecycle.Call(mb, "Update");
            foreach (var mb in list)
                foreach (var c in mb.m_Coroutines.ToArray())
                {
                    if (c.Ready) c.Advance();
                    if (c.done) mb.m_Coroutines.Remove(c);
                }
            OnFrame?.Invoke();
            foreach (var mb in list)
                if (mb.m_Started && mb.isActiveAndEnabled) Lifecycle.Call(mb, "LateUpdate");
            Lifecycle.FlushDestroyed();
            Input.EndFrame();
        }

        /// <summary>Fast-forwards <paramref name="seconds"/> of game time in frames of <paramref name="deltaTime"/>.</summary>
        public static void Run(float seconds, float deltaTime = 1f / 60f)
        {
            for (float t = 0f; t < seconds - deltaTime * 0.001f && !QuitRequested; t += deltaTime) Step(deltaTime);
        }

        /// <summary>Steps frames paced to the wall clock (web requests need real time) until the condition holds or the timeout passes.</summary>
        public static bool RunUntil(Func<bool> condition, float timeoutSeconds = 10f, float deltaTime = 1f / 60f)
        {
            var clock = Stopwatch.StartNew();
            for (float t = 0f; !condition(); t += deltaTime)
            {
                if (t >= timeoutSeconds || QuitRequested) return false;
                int wait = (int)(t * 1000f - clock.ElapsedMilliseconds);
                if (wait > 0) Thread.Sleep(wait);
                Step(deltaTime);
            }
            return true;
        }

        /// <summary>Sends OnApplicationPause(paused) to every active behaviour (the host's app going to the background and back).</summary>
        public static void SendPause(bool paused)
        {
            foreach (var mb in Lifecycle.behaviours.ToArray())
                if (mb.isActiveAndEnabled) Lifecycle.Send(mb, "OnApplicationPause", paused);
        }

        internal static void SendQuit()
        {
            foreach (var mb in Lifecycle.behaviours.ToArray())
                if (mb.isActiveAndEnabled) Lifecycle.Send(mb, "OnApplicationQuit", null);
        }

        /// <summary>Destroys every object (OnDisable/OnDestroy run) and clears time, input, the BeforeAwake hook and pending requests
        /// (a fresh start for the host); OnFrame subscribers stay.</summary>
        public static void Reset()
        {
            Lifecycle.DestroyAll();
            Time.Reset();
            Input.Clear();
            Object.BeforeAwake = null;
            QuitRequested = false;
            Networking.UnityWebRequest.AbandonAll();
        }
    }
}
