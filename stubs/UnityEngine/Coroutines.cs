// Stand-in for the Unity engine (UnityEngine): coroutines, yield instructions, async operations and Time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waiting;
        internal float resumeAt;
        internal int yieldedFrame;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction { internal readonly float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }
    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting { get { return !predicate(); } }
    }

    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// Reports done from the moment it is made, unless a subclass overrides it or the internal
        /// setter clears it, whereas the operations from Unity's own async loads stay unfinished
        /// over later frames.
        /// </summary>
        public virtual bool isDone { get; internal set; } = true;
    }

    internal static class Coroutines
    {
        internal enum Phase { Fixed, Update, EndOfFrame }
        static readonly List<Coroutine> running = new List<Coroutine>();

        internal static void Clear() { running.Clear(); }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            World.MainThreadOnly("StartCoroutine");
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner };
            c.stack.Push(routine);
            running.Add(c);
            Advance(c);
            return c;
        }

        internal static void Stop(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine c in running.Where(c => c.owner == (object)owner && which(c)).ToArray()) { c.done = true; running.Remove(c); }
        }

        // Runs the coroutine until it yields something to wait for, or ends.
        static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Finish(c); return; }
                if (c.done) return;
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) { Finish(c); return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction)) { c.stack.Push(nested); continue; }
                c.waiting = y;
                c.yieldedFrame = Time.frameCount;
                if (y is WaitForSeconds ws) c.resumeAt = Time.time + ws.seconds;
                return;
            }
        }

        static void Finish(Coroutine c) { c.done = true; running.Remove(c); }

        static bool Ready(Coroutine c, Phase phase)
        {
            object w = c.waiting;
            switch (w)
            {
                case WaitForFixedUpdate _: return phase == Phase.Fixed;
                case WaitForEndOfFrame _: return phase == Phase.EndOfFrame;
            }
            if (phase != Phase.Update || c.yieldedFrame >= Time.frameCount) return false;
            switch (w)
            {
                case WaitForSeconds _: return Time.time >= c.resumeAt;
                case CustomYieldInstruction cy: return !cy.keepWaiting;
                case Coroutine other: return other.done;
                case AsyncOperation op: return op.isDone;
                default: return true;
            }
        }

        internal static void Resume(Phase phase)
        {
            foreach (Coroutine c in running.ToArray())
            {
                if (c.done) continue;
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { Finish(c); continue; }
                if (Ready(c, phase)) Advance(c);
            }
        }
    }

    public static class Time
    {
        static float scaledTime, scaledDelta;
        static bool inFixed;
        public static float time { get { return inFixed ? fixedTime : scaledTime; } }
        public static float deltaTime { get { return inFixed ? fixedDeltaTime : scaledDelta; } }
        public static float unscaledDeltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        /// <summary>
        /// Returns deltaTime unchanged, whereas Unity's smoothDeltaTime is a smoothed value over
        /// recent frames.
        /// </summary>
        public static float smoothDeltaTime { get { return deltaTime; } }
        public static float fixedTime { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }
        public static int captureFramerate { get; set; }

        internal static void Reset()
        {
            scaledTime = scaledDelta = unscaledTime = unscaledDeltaTime = fixedTime = 0;
            timeScale = 1; fixedDeltaTime = 0.02f; frameCount = 0; captureFramerate = 0; inFixed = false;
        }
        /// <summary>
        /// The step is used as given; unlike Unity, no Time.maximumDeltaTime cap limits deltaTime
        /// after a long frame.
        /// </summary>
        internal static void Advance(float dt)
        {
            if (captureFramerate > 0) dt = 1f / captureFramerate;
            frameCount++;
            unscaledDeltaTime = dt; unscaledTime += dt;
            scaledDelta = dt * timeScale; scaledTime += scaledDelta;
        }
        internal static void BeginFixed() { fixedTime += fixedDeltaTime; inFixed = true; }
        internal static void EndFixed() { inFixed = false; }
    }
}
